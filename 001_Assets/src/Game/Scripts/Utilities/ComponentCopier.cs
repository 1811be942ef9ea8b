/*
 * Copies every component of one source object onto each target object. CopyComponentToObjects
 * gathers the source components once and hands them to CopyComponents for each non-null target.
 * CopyComponents reuses a target component of the same type if one exists, or adds one, and then
 * copies values. Meshes and renderer settings are copied by hand, and everything else by
 * reflection over public fields and settable properties.
 */
using UnityEngine;
using System;
using System.Reflection;

public class ComponentCopier : MonoBehaviour
{
	[Tooltip("The object we want to copy components from. If the object we're copying to already has this type of component, we'll just copy over the values rather than adding an additional copy of the component.")]
	public GameObject objectToCopyComponentsFrom;
	[Tooltip("The objects we want to copy components to. If the object(s)already has this type of component, we'll just copy over the values rather than adding an additional copy of the component.")]
	public GameObject[] objectsToCopyComponentTo;



	public void CopyComponentToObjects()
	{
		if (objectToCopyComponentsFrom == null)
		{
			Debug.Log("objectToCopyComponentsFrom field is empty");
			return;
		}
		// This includes Transform and this copier itself; CopyComponents filters both out.
		Component[] componentsBeingCopied = objectToCopyComponentsFrom.GetComponents<Component>();

		for (int i = 0; i < objectsToCopyComponentTo.Length; i++)
		{
			if (objectsToCopyComponentTo[i] != null)
			{
				CopyComponents(componentsBeingCopied, objectsToCopyComponentTo[i]);
			}
		}

		print("Components copied over");
	}

	private void CopyComponents(Component[] componentsBeingCopied, GameObject destination)
	{
		for (int z = 0; z < componentsBeingCopied.Length; z++)
		{

			//Don't copy components of type Component Copier or Transform
			if (!(componentsBeingCopied[z] is ComponentCopier) && !(componentsBeingCopied[z] is Transform))
			{

				//Get the type of this component
				Type type = componentsBeingCopied[z].GetType();
				Component currentComponentBeingCopied;

				// GetComponent returns only the first component of a type, so a source with two
				// components of one type writes both into the same target component, and the
				// second overwrites the first.
				if (!destination.GetComponent(type))    //If the component doesn't exist on the object we want to modify, add it
				{
					currentComponentBeingCopied = destination.AddComponent(type);
				}
				else    //If it does, don't add it
				{
					currentComponentBeingCopied = destination.GetComponent(type);
				}

				// Mesh filters and renderers copy shared references, so the target uses the same
				// mesh and material assets rather than copies.
				if (componentsBeingCopied[z] is MeshFilter)
				{
					(currentComponentBeingCopied as MeshFilter).sharedMesh = (componentsBeingCopied[z] as MeshFilter).sharedMesh;
				}
				else if (componentsBeingCopied[z] is MeshRenderer)
				{
					(currentComponentBeingCopied as MeshRenderer).sharedMaterials = (componentsBeingCopied[z] as MeshRenderer).sharedMaterials;
					(currentComponentBeingCopied as MeshRenderer).shadowCastingMode = (componentsBeingCopied[z] as MeshRenderer).shadowCastingMode;
					(currentComponentBeingCopied as MeshRenderer).receiveShadows = (componentsBeingCopied[z] as MeshRenderer).receiveShadows;
					(currentComponentBeingCopied as MeshRenderer).useLightProbes = (componentsBeingCopied[z] as MeshRenderer).useLightProbes;
					(currentComponentBeingCopied as MeshRenderer).reflectionProbeUsage = (componentsBeingCopied[z] as MeshRenderer).reflectionProbeUsage;
				}
				else
				{
					//Get all the fields of this component and copy them in
					FieldInfo[] fields = type.GetFields();
					// Type.GetFields with no flags yields public fields only, static ones
					// included.
					foreach (var field in fields)
					{
						field.SetValue(currentComponentBeingCopied, field.GetValue(componentsBeingCopied[z]));
					}

					PropertyInfo[] properties = type.GetProperties();
					foreach (var property in properties)
					{
						// Takes only public properties that are readable, writable and
						// non-indexed, and skips those declared on Component or
						// UnityEngine.Object, such as name and tag.
						if (property.GetSetMethod() != null && property.CanRead && property.GetIndexParameters().Length == 0 && property.DeclaringType != typeof(Component) && property.DeclaringType != typeof(UnityEngine.Object))
						{
							property.SetValue(currentComponentBeingCopied, property.GetValue(componentsBeingCopied[z], null), null);
						}
					}
				}
			}
		}
	}

}
