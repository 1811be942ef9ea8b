using UnityEngine;

/// <summary>
/// This class exists so we can put one component on a complex prefab to make all objects (including subobjects) with meshrenderers on them change to that layer.
/// </summary>
public class LayerChangerMeshRenderer : MonoBehaviour {
	
	[Tooltip("Put objects in this list and it (and every subobject) with a meshrenderer but without a collider, will be switched to our new layer.")]
	public GameObject[] objectsToChange;

	[Tooltip("The layer we want our objects to be switched to.")]
	public string layerToChangeTo;
	
	void Start()
	{
		SwitchObjectsAndChildrenToLayer();
	}

	public void SwitchObjectsAndChildrenToLayer()
	{
		// NameToLayer returns -1 for an unknown name, in which case nothing is changed at all.
		if(LayerMask.NameToLayer(layerToChangeTo) < 0)
		{
			Debug.Log ("Layer " + layerToChangeTo + " does not exist in your project");
		}
		else
		{
			for(int i = 0; i < objectsToChange.Length; i++)
			{
				if(objectsToChange[i] != null)
				{
					// Passing true includes inactive children.
					MeshRenderer[] meshRenderers = objectsToChange[i].GetComponentsInChildren<MeshRenderer>(true);

					for(int j = 0; j < meshRenderers.Length; j++)
					{
						// Only a Collider on the same GameObject as the renderer blocks the
						// change, so the physics layer of collidable objects stays as it was.
						if(meshRenderers[j].GetComponent<Collider>() == null)
						{
							meshRenderers[j].gameObject.layer = LayerMask.NameToLayer(layerToChangeTo);
						}
						else
						{
							Debug.Log("Not changing layer on object " + meshRenderers[j].gameObject.name + " because it also has a collider component, and we don't want that.");
						}
					}
				}
			}
		}
	}
}
