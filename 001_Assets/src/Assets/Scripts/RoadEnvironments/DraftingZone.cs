/*
 * An empty component type that adds no behaviour of its own.
 */
using UnityEngine;

public class DraftingZone : MonoBehaviour {}
