/*
 * Base armor component: the owning actor, the remaining armor HP, and an empty overridable
 * destruction hook.
 */
using System;
using UnityEngine;

public abstract class Armor : MonoBehaviour
{
    [System.NonSerialized]
    public RRActor associatedActor;

    [System.NonSerialized]
    public float currentArmorHp;

    public virtual void ArmorDestroyed()
	{
		
	}
}
