using UnityEngine;

using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Designers fill gameObjectRandomizer with one entry per attachment point. At runtime exactly one
/// part per entry stays active.
/// </summary>
public class RandomizeParts : MonoBehaviour {

	// We wrap the list of possible parts in a struct so we can add elements to the RandomizeParts list in the player inspector UI,
	// and then each element of the RandomizeParts list has a list of GameObjects that are all the possible prefabs that can spawn at that point.
	// Kind of weird I know but this lets us give designers an easy-to-use interface with effectively nested lists.
	[System.Serializable]
	public struct ListWrapper
	{
		public List<GameObject>	possibleParts;
		
	}

	// List of objects to randomize. 
	public List<ListWrapper>		gameObjectRandomizer;

	// If you provide a material to replace and a list of materials to be randomized
	// , then FYI, we will also replace the materials in the objects in ApplyMaterialToTheseAlso similarly.
	public Material					materialToReplace;
	public List<Material>			materialList;
	public List<GameObject>			ApplyMaterialToTheseAlso;		// extra objects in level where the welder's metal studs are, to have the new material pasted on

	/// <summary>
	/// -1 means no material swap. It changes only when both materialList and materialToReplace are
	/// set.
	/// </summary>
	int								chosenMaterial			= -1;

	
	/// <summary>
	/// One material is picked once here and shared by every chosen part and by
	/// ApplyMaterialToTheseAlso, so all pieces match.
	/// </summary>
	void Start () {

		// first deal with the randomized materials on the vehicle toy
		if (materialList != null && materialToReplace != null) {
			// there's a list of materials to use on the metal bars, and a replacement specified. So, pick one at random.
			chosenMaterial	= Random.Range(0,materialList.Count);

		}

		// assume that we have a list of parts to turn on and off for the vehicle toy
		if (gameObjectRandomizer != null) {

			foreach (ListWrapper abcd in gameObjectRandomizer) {
				if (abcd.possibleParts != null) {

					// turn off all possibilities
					foreach (GameObject box in abcd.possibleParts) {
						// Every option is disabled first so that only the picked part is left
						// active, even if several were enabled in the prefab.
						box.SetActive(false);
					}
			
					// randomly pick one to turn on for each bracket
					int index 		= Random.Range(0, abcd.possibleParts.Count);
					// Integer Random.Range excludes its upper bound, so index runs from 0 to
					// Count-1.
					if (abcd.possibleParts[index] != null) {
						abcd.possibleParts[index].SetActive(true);
					} else {
						PDLogger.LogWarningFormat("Prefab of object {0} has a non-zero size for the list of randomized parts, but the selected index for the part leads to a null object.  Please fix this!", name);
					}
			
					
					
					// if we have a material to replace
					if (chosenMaterial >= 0 ) {
						// sharedMaterials holds the asset references that materialToReplace is
						// compared against. The array is a copy, so edits take effect only when it
						// is assigned back.
						Material[] thisMats = abcd.possibleParts[index].GetComponent<Renderer>().sharedMaterials;


						for (int i = 0; i < thisMats.Length; i++) {
							if (thisMats[i] == materialToReplace) {
								// Only slots that match materialToReplace change. Every other slot
								// keeps its material.
								thisMats[i]	= materialList[chosenMaterial];
					
								// have to do it this way to make sure textures are there
								abcd.possibleParts[index].GetComponent<Renderer>().materials = thisMats;
							}
						
						}
					}
					
					
				}
			}



			// now deal with the materials being randomized & replaced in the level as well
			if (chosenMaterial >= 0) {
			
				// The extra level objects get the same swap, so they match the toy.
				foreach (GameObject obj in ApplyMaterialToTheseAlso) {
					Material[] materials = obj.GetComponent<Renderer>().sharedMaterials;
					
					for (int i = 0; i < materials.Length; i++) {
						if (materials[i] == materialToReplace) {
							materials[i]	= materialList[chosenMaterial];
							
							// have to do it this way to make sure textures are there
							obj.GetComponent<Renderer>(). materials = materials;
						}
						
					}
				}	// end for each loop
				
			}	// end there is a material being replaced
	
		}	// end if there is an object to randomize
				

	}	// end Start 


}
