using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools;

/// <summary>
/// Splits a rider's skinned mesh into head and body by head bone weights, then caps both sides of
/// the cut.
/// </summary>
public class RiderSkinnedMeshDecapitation : MonoBehaviour {

	public const float DecapUpForce = 9.5f;
	public const float DecapForwardForce = 5.0f;
	public const float DecapSpinTorque = 8.0f;

	[Tooltip("The material we'll use to fill in the hole that's created on the bottom of the head and the top of the neck.")]
	public Material chopfill;
	[Tooltip("The blood particle system that will be attached to the neckhole on the decapitated head.")]
	public ParticleSystem decapBloodPrefab;

	public float chopThreshold = 0.5f;

	/// <summary>
	/// Shared scratch buffers reused for every submesh and call. They are cleared per submesh, and
	/// ToArray copies them out so reuse does not change finished meshes.
	/// </summary>
	static List<int> bodyTris = new List<int>(10000);
	static List<int> headTris = new List<int>(10000);

	public GameObject DecapitateRagdoll (RRRiderAttributes originalRider, float threshold, Material fill) {
		// DEBUG_IsOptimized picks the path. Both split triangles the same way but build the head
		// object differently.
		if(originalRider.DEBUG_IsOptimized) {
			return DecapitateRagdollNEW(originalRider, threshold, fill);
		}
		return DecapitateRagdollOLD(originalRider, threshold, fill);
	}

	//OLD VERSION
	GameObject DecapitateRagdollOLD (RRRiderAttributes originalRider, float threshold, Material fill) {
		
		SkinnedMeshRenderer skinnedMeshRenderer = originalRider.GetComponentInChildren<SkinnedMeshRenderer>();
		GameObject helmetAttach = originalRider.HelmetAttach.gameObject;
		Mesh mesh = skinnedMeshRenderer.sharedMesh;
		
		// The whole rider is copied. The copy ends up keeping only the head, and the original
		// keeps the body.
		RRRiderAttributes headCopy = Object.Instantiate (originalRider, originalRider.transform.position, originalRider.transform.rotation) as RRRiderAttributes;
		GameObject helmetAttachForCopy = headCopy.HelmetAttach.gameObject;

		//figure out what bones are attached to the head
		List<int> headBoneIndices = new List<int>();
		// Every transform under the helmet attach counts, so weights on any child head bone add
		// toward the head.
		foreach (Transform t in helmetAttach.GetComponentsInChildren<Transform>()) {
			for (int n=0; n<skinnedMeshRenderer.bones.Length; ++n) {
				if (skinnedMeshRenderer.bones[n] == t) {
					headBoneIndices.Add(n);
				}					
			}
		}

		BoneWeight[] boneWeights = mesh.boneWeights;
		// Both copies start with all triangles and share all vertices. SetTriangles replaces each
		// submesh with its half, so vertex indices stay valid.
		Mesh head = Object.Instantiate (mesh) as Mesh;
		Mesh body = Object.Instantiate (mesh) as Mesh;
		List<int> cuttingEdge = new List<int>();

		//This splits the mesh into two parts
		for (int i = 0; i < mesh.subMeshCount; ++i) {
			
			//split mesh
			int[] tris = mesh.GetTriangles(i);
			
			//make sure our global lists are clean
			bodyTris.Clear();
			headTris.Clear();
			
			//split tris...
			for (int n=0; n<tris.Length; n+=3) {
				
				//are the vertices controlled by the head?
				bool t1 = IsPartOf(boneWeights[tris[n]], headBoneIndices, threshold);
				bool t2 = IsPartOf(boneWeights[tris[n+1]], headBoneIndices, threshold);
				bool t3 = IsPartOf(boneWeights[tris[n+2]], headBoneIndices, threshold);
				
				//yes? then the triangle should go on the head
				if (t1 || t2 || t3) {

					//if we're precisely mid-clip, add some verts to our cutting edge.
					if (t1 && !t2 && !t3) {
						cuttingEdge.Add(tris[n+1]);
						cuttingEdge.Add(tris[n+2]);
					}
					if (!t1 && t2 && !t3) {
						cuttingEdge.Add(tris[n+2]);
						cuttingEdge.Add(tris[n]);
					}
					if (!t1 && !t2 && t3) {
						cuttingEdge.Add(tris[n]);
						cuttingEdge.Add(tris[n+1]);
					}
					
					//regardless, add to the head mesh
					headTris.Add(tris[n]);
					headTris.Add(tris[n+1]);
					headTris.Add(tris[n+2]);
				}
				else {
					bodyTris.Add(tris[n]);
					bodyTris.Add(tris[n+1]);
					bodyTris.Add(tris[n+2]); //otherwise body triangle!
				}
			}

			body.SetTriangles(bodyTris.ToArray(), i);
			head.SetTriangles(headTris.ToArray(), i);
		}

		SkinnedMeshRenderer originalRenderer = originalRider.GetComponentInChildren<SkinnedMeshRenderer>();
		SkinnedMeshRenderer copyRenderer = headCopy.GetComponentInChildren<SkinnedMeshRenderer>();
		
		//set shared meshes
		originalRenderer.sharedMesh = body;
		copyRenderer.sharedMesh = head;
		
		// headChop sits under the original (body) renderer and bodyChop under the copy (head).
		// Each gets a cap skinned with the parent's bone data, and the opposite facing flags give
		// them opposite winding.
		GameObject headChop = Object.Instantiate (originalRenderer.gameObject) as GameObject;
		GameObject bodyChop = Object.Instantiate (copyRenderer.gameObject) as GameObject;
		
		headChop.transform.parent = originalRenderer.transform.parent;
		bodyChop.transform.parent = copyRenderer.transform.parent;
		
		headChop.GetComponent<SkinnedMeshRenderer>().sharedMesh = CapMesh(mesh, cuttingEdge, true, true);
		bodyChop.GetComponent<SkinnedMeshRenderer>().sharedMesh = CapMesh(mesh, cuttingEdge, false, true);
	
		//link the fill materials
		headChop.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { fill };
		bodyChop.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { fill };
		
		//remove ragdoll stuff from HEAD
		CharacterJoint j = helmetAttach.GetComponent<CharacterJoint>();
		if (j != null) {
			Destroy (j);
		}
		Collider cj = helmetAttach.GetComponent<Collider>();
		if (cj != null) {
			cj.enabled = false;
		}
		Rigidbody rj = helmetAttach.GetComponent<Rigidbody>();
		if (rj != null) {
			rj.isKinematic = true;
		}
		
		//remove stuff from body
		RemoveStuffFromAllButHead(headCopy.gameObject, helmetAttachForCopy);
		
		//parent head to body
		helmetAttachForCopy.transform.parent = headCopy.transform.parent;
		headCopy.transform.parent = helmetAttachForCopy.transform;
		
		return helmetAttachForCopy;
	}

	/**Creates a decapitated head for the rider.
	 * The skinned mesh is split in two, using the bone weights of the ragdoll head bones:
	 * triangles touched by the head go to a new head mesh, the rest stays on the body.
	 * The head mesh is placed on a copy of the helmet attach point, and the cut on the
	 * head and the neck is capped with meshes built by CapMesh().
	 *
	 * The original helmet attach point loses its joint, its collider is disabled and its
	 * rigidbody becomes kinematic.
	 *
	 *@param originalRider The rider that will be decapitated
	 *@param threshold The weighting required for the vertices and boneweights to be attached 
	 *to the vertices for the head and body.
	 *@param fill The material used to fill the back of the head and the neck.
	 *@return The decapitated head gameobject.
	 */
	//NEW VERSION:
	GameObject DecapitateRagdollNEW(RRRiderAttributes originalRider, float threshold, Material fill) {

		//figure out what bones are attached to the head.
		Mesh mesh = originalRider.bodyMeshRenderer.sharedMesh;
		// Indices come from the ragdoll's renderer but are applied to bodyMeshRenderer's weights,
		// so both must use the same bone order.
		RagdollController sourceRagdoll = originalRider.AssociatedActor.GetRagdoll(false);
		List<int> headBoneIndices = new List<int>();

		foreach (Transform t in sourceRagdoll.ragdollHead.GetComponentsInChildren<Transform>()) {
			for (int n=0; n<sourceRagdoll.skinnedMeshRenderer.bones.Length; ++n) {
				if (sourceRagdoll.skinnedMeshRenderer.bones[n] == t) {
					headBoneIndices.Add(n);
				}					
			}
		}

		

		BoneWeight[] boneWeights = mesh.boneWeights;
		Mesh head = Object.Instantiate (mesh) as Mesh;
		Mesh body = Object.Instantiate (mesh) as Mesh;
		List<int> cuttingEdge = new List<int>();

		//This splits the mesh into two parts
		for (int i = 0; i < mesh.subMeshCount; ++i) {
			
			//split mesh
			int[] tris = mesh.GetTriangles(i);
			
			//make sure our global lists are clean
			bodyTris.Clear();
			headTris.Clear();
			
			//split tris...
			for (int n=0; n<tris.Length; n+=3) {
				
				//are the vertices controlled by the head?
				bool t1 = IsPartOf(boneWeights[tris[n]], headBoneIndices, threshold);
				bool t2 = IsPartOf(boneWeights[tris[n+1]], headBoneIndices, threshold);
				bool t3 = IsPartOf(boneWeights[tris[n+2]], headBoneIndices, threshold);
				
				//yes? then the triangle should go on the head
				if (t1 || t2 || t3) {

					//if we're precisely mid-clip, add some verts to our cutting edge.
					if (t1 && !t2 && !t3) {
						cuttingEdge.Add(tris[n+1]);
						cuttingEdge.Add(tris[n+2]);
					}
					if (!t1 && t2 && !t3) {
						cuttingEdge.Add(tris[n+2]);
						cuttingEdge.Add(tris[n]);
					}
					if (!t1 && !t2 && t3) {
						cuttingEdge.Add(tris[n]);
						cuttingEdge.Add(tris[n+1]);
					}
					
					//regardless, add to the head mesh
					headTris.Add(tris[n]);
					headTris.Add(tris[n+1]);
					headTris.Add(tris[n+2]);
				}
				else {
					bodyTris.Add(tris[n]);
					bodyTris.Add(tris[n+1]);
					bodyTris.Add(tris[n+2]); //otherwise body triangle!
				}
			}

			body.SetTriangles(bodyTris.ToArray(), i);
			head.SetTriangles(headTris.ToArray(), i);
		}


		// Create a proxy head from the helmet attach point. We will be adding the
		// Mesh of the decapitated skull as a child to this proxy head.
		Transform proxyHead = RRUtility.Instantiate(originalRider.HelmetAttach, false);
		
		// We now create a GameObject for the decapitated skull, to be attached to the decapitated body
		GeneralDataContainer gd = Manager<RROverseer>.Instance.GeneralData;
		RagdollController prefab = gd.RagdollPrefab;
		// The head's position relative to its parent bone, taken from the prefab's rest pose
		// rather than the current pose. The skull is placed at minus this offset under the proxy
		// head.
		Vector3 constantHeadOffset = prefab.bones.parent.InverseTransformPoint(prefab.bones.head.position);
		
		MeshFilter skullFilter = 
			new GameObject().AddComponent<MeshFilter>();
		skullFilter.transform.parent = proxyHead;
		skullFilter.transform.localPosition = -constantHeadOffset;
		
		//our first link is facing with the right orientation...
		skullFilter.transform.localRotation = Quaternion.identity;
		// Head triangles are drawn unskinned by a plain MeshRenderer, so the skull keeps the
		// mesh's stored vertex shape.
		skullFilter.sharedMesh = head;
		
		MeshRenderer skullRenderer = skullFilter.gameObject.AddComponent<MeshRenderer>();
		skullRenderer.useLightProbes            = false;
		skullRenderer.receiveShadows            = false;
		skullRenderer.shadowCastingMode         = UnityEngine.Rendering.ShadowCastingMode.Off;
		skullRenderer.reflectionProbeUsage      = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		
		skullRenderer.sharedMaterials           = originalRider.bodyMeshRenderer.sharedMaterials;
		
		//skull's bone weights don't make any difference here, since
		//we're not doing normal skinning - we're statically parented.
		
		
		//This is our cap that we're adding to the head so it doesn't look weird.
		MeshFilter headCapFilter = RRUtility.Instantiate(skullFilter, true);
		headCapFilter.GetComponent<MeshRenderer>().materials = new Material[] { fill };
		headCapFilter.transform.parent = skullFilter.transform;
		headCapFilter.sharedMesh = CapMesh(mesh, cuttingEdge, false, false);
		
		//Create a skinned mesh clone of our headless rider.
		SkinnedMeshRenderer skinnedMesh = originalRider.bodyMeshRenderer;
		skinnedMesh.sharedMesh = body;
		SkinnedMeshRenderer clonedMesh = RRUtility.Instantiate(skinnedMesh, true);
		
		//replace the shared meshes.
		clonedMesh.sharedMesh = CapMesh(mesh, cuttingEdge, true, false);
		clonedMesh.materials = new Material[] { fill };

		GameObject helmetAttachGameObject = originalRider.HelmetAttach.gameObject;
		//remove ragdoll stuff from HEAD
		CharacterJoint j = helmetAttachGameObject.GetComponent<CharacterJoint>();
		if (j != null) {
			Destroy (j);
		}
		Collider cj = helmetAttachGameObject.GetComponent<Collider>();
		if (cj != null) {
			cj.enabled = false;
		}
		Rigidbody rj = helmetAttachGameObject.GetComponent<Rigidbody>();
		if (rj != null) {
			rj.isKinematic = true;
		}

		// Returns the proxy head. The original helmet attach stays on the body.
		return proxyHead.gameObject;

	}

	// Compute intelligent elongation orientation for cap vertices
	static Quaternion CapOrientation (Vector3[] verts, List<int> edges) {
		// Samples the first entry and those at one third and two thirds of the list. The plane
		// through these three vertices sets the cap's facing. For example, 12 entries give indices
		// 0, 4 and 8.
		int first = Mathf.FloorToInt(edges.Count/3);
		int second = Mathf.FloorToInt(edges.Count*2/3);
		
		Vector3 p1 = verts[edges[0]];
		Vector3 p2 = verts[edges[first]];
		Vector3 p3 = verts[edges[second]];
		Vector3 cross = Vector3.Cross(p1-p2, p3-p2);
		// Collinear or repeated sample points give a zero cross product, which LookRotation cannot
		// use.
		if (cross != Vector3.zero) {
			return Quaternion.LookRotation(cross);
		}
		else {
			Debug.LogWarning("Zero crossproduct on our cap orientation cross product for decaptiation!  Returning Lookrotation for Vector3(1,1,1) to not cause issues");
			return Quaternion.LookRotation(new Vector3(1,1,1));
		}
	}

	public static Mesh CapMesh (Mesh parent, List<int> edges, bool facing, bool copyBoneInfo) {
		
		// At least one edge pair is needed. With fewer entries the result is null.
		if (edges.Count < 2) {
			return null;
		}
		
		int[] tris = new int[(edges.Count-1)*3];
		// uv covers every parent vertex. Only cap vertices are written, and the rest stay zero.
		Vector2[] uv = new Vector2[parent.uv.Length];
		Vector3[] normals = new Vector3[parent.normals.Length];
		
		Vector3[] verts = parent.vertices;
		Vector2 rangeX = Vector2.zero;
		Vector2 rangeY = Vector2.zero;
		
		// Calculate range
		Quaternion rotation = CapOrientation(parent.vertices, edges);
		// The bounds of the cut vertices in the cap's rotated plane, used to stretch UVs over
		// 0..1. The test on i == 0 seeds both ends with the first point.
		for (int i=0; i<edges.Count-1; i+=2) {
			Vector3 p1 = rotation * verts[edges[i]];
			if (i == 0 || p1.x < rangeX[0]) rangeX[0] = p1.x;
			if (i == 0 || p1.x > rangeX[1]) rangeX[1] = p1.x;
			if (i == 0 || p1.y < rangeY[0]) rangeY[0] = p1.y;
			if (i == 0 || p1.y > rangeY[1]) rangeY[1] = p1.y;
			Vector3 p2 = rotation * verts[edges[i+1]];
			if (i == 0 || p2.x < rangeX[0]) rangeX[0] = p2.x;
			if (i == 0 || p2.x > rangeX[1]) rangeX[1] = p2.x;
			if (i == 0 || p2.y < rangeY[0]) rangeY[0] = p2.y;
			if (i == 0 || p2.y > rangeY[1]) rangeY[1] = p2.y;
			
		}
		
		for (int i=0; i<edges.Count-1; i+=2) {
			tris[i*3] = edges[0];
			// Triangles fan out from edges[0]. facing swaps each pair, flipping winding and so the
			// normals from RecalculateNormals.
			tris[i*3+1] = facing ? edges[i] : edges[i+1];
			tris[i*3+2] = facing ? edges[i+1] : edges[i];
			for (int n=0; n<3; ++n) {
				Vector3 p = rotation * verts[tris[i*3+n]];
				uv[tris[i*3+n]] = new Vector2((p.x - rangeX[0]) / (rangeX[1] - rangeX[0]), (p.y - rangeY[0]) / (rangeY[1] - rangeY[0]));
				normals[tris[i*3+n]] = facing ? (rotation * Vector3.back) : (rotation * Vector3.forward);
			}
		}
		
		Mesh chop = new Mesh ();
		// The cap keeps every parent vertex so edge indices stay valid. Only the fan triangles
		// reference them.
		chop.vertices = verts;
		
		// With bone data copied, a skinned renderer deforms the cap with the same bones as the
		// parent mesh.
		if (copyBoneInfo) {
			chop.bindposes = parent.bindposes;
			chop.boneWeights = parent.boneWeights;
		}
		
		chop.triangles = tris;
		chop.uv = uv;
		chop.RecalculateNormals();
		return chop;
	}

	/// <summary>
	/// Sums the weights of all four influences that point at a head bone. Only a total strictly
	/// above the threshold counts. For example, 0.3 + 0.25 = 0.55 &gt; 0.5 is head, while exactly
	/// 0.5 is not.
	/// </summary>
	static bool IsPartOf (BoneWeight b, List<int> indices, float threshold) {
		float tW = 0;
		foreach (int i in indices) {
			if (b.boneIndex0 == i) tW += b.weight0;
			if (b.boneIndex1 == i) tW += b.weight1;
			if (b.boneIndex2 == i) tW += b.weight2;
			if (b.boneIndex3 == i) tW += b.weight3;
		}
		return (tW > threshold);
	}

	public static void RemoveStuffFromAllButHead(GameObject clonedRider, GameObject head) {
		// Includes inactive children. Joints are removed from every collider. Colliders with
		// TAGRiderHeadArea keep their collider and rigidbody, and all others are disabled and lose
		// their rigidbody.
		foreach (Collider collider in clonedRider.GetComponentsInChildren<Collider>(true)) {
			CharacterJoint j = collider.GetComponent<CharacterJoint>();
			if (j != null) {
				Object.Destroy (j);
			}
			
			FixedJoint f = collider.GetComponent<FixedJoint>();
			if (f != null) {
				Object.Destroy (f);
			}
			
			if (collider.GetComponent<TAGRiderHeadArea> ()) {
				continue;
			}
			
			collider.enabled = false;
			
			Rigidbody r = collider.GetComponent<Rigidbody>();
			if (r != null) {
				Object.Destroy(r);
			}
		}
	}
}
