/*
 * Inspector-only note for level designers with an in-use flag; it has no behaviour.
 */
using UnityEngine;

public class DEBUGNoteToLevelBuilder: MonoBehaviour
{
	public bool inUse;
	public string NoteToLevelDesigner1;

}
