/*
 * An Armor subclass that adds nothing, so it behaves exactly like the base.
 */
using UnityEngine;

public class ProtectiveVest : Armor
{
}
