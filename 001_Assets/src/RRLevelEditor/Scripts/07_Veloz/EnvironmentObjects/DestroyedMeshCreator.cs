using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// Makes the shattered versions of the meshes that DestroyMeshOnImpact objects break into, and keeps a pool of them for each mesh.
/// A shattered mesh is the original mesh split into pieces of a few triangles each, which fly apart when it's activated.
/// </summary>
public class DestroyedMeshCreator : Manager<DestroyedMeshCreator>
{
	#region Serialized Fields
	[Tooltip("About how many triangles of the original mesh go into each flying piece.")]
	[SerializeField]
	private int trianglesPerPiece = 8;
	
	[Tooltip("The most pieces a mesh is split into.")]
	[SerializeField]
	private int maxPiecesPerMesh = 24;
	
	[Tooltip("The physics layer the flying pieces are put on.")]
	[SerializeField]
	private LayerMask piecesLayer;
	
	[Tooltip("Optional physics material for the flying pieces.")]
	[SerializeField]
	private PhysicMaterial piecesPhysicsMaterial;
	#endregion
	
	#region Private Fields
	private readonly Dictionary<Mesh, GameObjectPool<DestroyedMesh>> poolsByOriginalMesh = new Dictionary<Mesh, GameObjectPool<DestroyedMesh>>();
	private int preparedDestroyableObjectCount;
	#endregion
	
	private void Update()
	{
		// Destroyable objects appear with their scenes; get their shattered meshes ready before anything hits them
		ReadOnlyCollection<DestroyMeshOnImpact> destroyableObjects = DestroyMeshOnImpact.Instances;
		if(destroyableObjects.Count != preparedDestroyableObjectCount)
		{
			PrepareDestroyedMeshes(destroyableObjects);
		}
	}
	
	protected override void OnDestroy()
	{
		foreach(GameObjectPool<DestroyedMesh> pool in poolsByOriginalMesh.Values)
		{
			pool.Dispose();
		}
		poolsByOriginalMesh.Clear();
		base.OnDestroy();
	}
	
	/// <summary>
	/// Gets a shattered version of the mesh that isn't in use. Null if all of them are in use already.
	/// </summary>
	public DestroyedMesh GetDestroyedMeshContainer(Mesh originalMesh)
	{
		GameObjectPool<DestroyedMesh> pool;
		if(originalMesh == null || !poolsByOriginalMesh.TryGetValue(originalMesh, out pool))
		{
			return null;
		}
		return pool.GetFree();
	}
	
	public void ReturnDestroyedMeshContainer(Mesh originalMesh, DestroyedMesh destroyedMesh)
	{
		GameObjectPool<DestroyedMesh> pool;
		if(originalMesh == null || destroyedMesh == null || !poolsByOriginalMesh.TryGetValue(originalMesh, out pool))
		{
			return;
		}
		pool.Recycle(ref destroyedMesh);
	}
	
	private void PrepareDestroyedMeshes(ReadOnlyCollection<DestroyMeshOnImpact> destroyableObjects)
	{
		preparedDestroyableObjectCount = destroyableObjects.Count;
		for(int i = 0; i < destroyableObjects.Count; i++)
		{
			DestroyMeshOnImpact destroyableObject = destroyableObjects[i];
			if(destroyableObject.DestroyableMeshes == null)
			{
				destroyableObject.BuildMeshArray();
			}
			
			ReadOnlyCollection<DestroyMeshOnImpact.DestroyableMeshData> meshes = destroyableObject.DestroyableMeshes;
			for(int m = 0; m < meshes.Count; m++)
			{
				if(!poolsByOriginalMesh.ContainsKey(meshes[m].mesh))
				{
					CreatePool(meshes[m]);
				}
			}
		}
	}
	
	private void CreatePool(DestroyMeshOnImpact.DestroyableMeshData meshData)
	{
		Material material = meshData.renderer != null ? meshData.renderer.sharedMaterial : null;
		if(material == null)
		{
			PDLogger.LogWarning(meshData.gameObject, "Asset-No material to shatter for destroyable mesh " + meshData.mesh.name);
			return;
		}
		
		DestroyedMesh template = CreateDestroyedMesh(meshData, material);
		poolsByOriginalMesh.Add(meshData.mesh, new GameObjectPool<DestroyedMesh>(template, meshData.startingObjectPoolSize, meshData.maxObjectPoolSize));
	}
	
	private DestroyedMesh CreateDestroyedMesh(DestroyMeshOnImpact.DestroyableMeshData meshData, Material material)
	{
		GameObject container = new GameObject(meshData.mesh.name + " (Destroyed)");
		container.transform.SetParent(transform, false);
		DestroyedMesh destroyedMesh = container.AddComponent<DestroyedMesh>();
		
		Mesh originalMesh = meshData.mesh;
		int[] triangles = originalMesh.triangles;
		int triangleCount = triangles.Length / 3;
		int pieceCount = Mathf.Clamp(Mathf.CeilToInt(triangleCount / (float)Mathf.Max(1, trianglesPerPiece)), 1, Mathf.Max(1, maxPiecesPerMesh));
		int trianglesInEachPiece = Mathf.CeilToInt(triangleCount / (float)pieceCount);
		
		for(int p = 0; p < pieceCount; p++)
		{
			int firstTriangle = p * trianglesInEachPiece;
			int lastTriangle = Mathf.Min(firstTriangle + trianglesInEachPiece, triangleCount);
			if(firstTriangle >= lastTriangle)
			{
				break;
			}
			
			Vector3 pieceCenter;
			Mesh pieceMesh = CutPiece(originalMesh, triangles, firstTriangle, lastTriangle, out pieceCenter);
			
			GameObject pieceObject = new GameObject(originalMesh.name + " Piece " + p);
			pieceObject.transform.SetParent(container.transform, false);
			pieceObject.transform.localPosition = pieceCenter;
			
			DestroyedMeshPiece piece = pieceObject.AddComponent<DestroyedMeshPiece>();
			piece.Initialize(meshData, pieceMesh, material, piecesLayer, piecesPhysicsMaterial);
			destroyedMesh.Pieces.Add(piece);
		}
		
		container.SetActive(false);
		return destroyedMesh;
	}
	
	/// <summary>
	/// Copies the given run of triangles into a mesh of its own, centered on the piece's middle.
	/// </summary>
	private static Mesh CutPiece(Mesh originalMesh, int[] triangles, int firstTriangle, int lastTriangle, out Vector3 pieceCenter)
	{
		Vector3[] originalVertices = originalMesh.vertices;
		Vector2[] originalUVs = originalMesh.uv;
		bool hasUVs = originalUVs.Length == originalVertices.Length;
		
		int vertexCount = (lastTriangle - firstTriangle) * 3;
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[hasUVs ? vertexCount : 0];
		int[] pieceTriangles = new int[vertexCount];
		
		pieceCenter = Vector3.zero;
		for(int v = 0; v < vertexCount; v++)
		{
			int originalIndex = triangles[firstTriangle * 3 + v];
			vertices[v] = originalVertices[originalIndex];
			if(hasUVs)
			{
				uvs[v] = originalUVs[originalIndex];
			}
			pieceTriangles[v] = v;
			pieceCenter += vertices[v];
		}
		pieceCenter /= Mathf.Max(1, vertexCount);
		
		for(int v = 0; v < vertexCount; v++)
		{
			vertices[v] -= pieceCenter;
		}
		
		Mesh pieceMesh = new Mesh();
		pieceMesh.name = originalMesh.name + " Piece";
		pieceMesh.vertices = vertices;
		pieceMesh.uv = uvs;
		pieceMesh.triangles = pieceTriangles;
		pieceMesh.RecalculateNormals();
		return pieceMesh;
	}
}
