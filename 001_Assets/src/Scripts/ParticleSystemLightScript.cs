/*
 * Stores a public Light reference; the component has no behaviour itself.
 */
using UnityEngine;

public class ParticleSystemLightScript : MonoBehaviour {

	public Light associatedLight;
}
