/*
 * Serializable pairing of a car part collider script with its triggering object.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggeredCarPart
{
	public CarPartColliderScript carPartColliderScript;
	public GameObject triggeringObject;
}
