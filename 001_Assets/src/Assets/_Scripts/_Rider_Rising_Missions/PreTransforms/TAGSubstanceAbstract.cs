/*
 * Defines TAGSubstance, an empty abstract MonoBehaviour that several classes above extend
 * directly.
 */
using UnityEngine;

public abstract class TAGSubstance : MonoBehaviour { }
