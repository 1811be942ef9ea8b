/*
 * A subclass of SwingableMeleeWeapon that adds no members, so it behaves like its base.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class EnergySwingableMeleeWeapon : SwingableMeleeWeapon {

}
