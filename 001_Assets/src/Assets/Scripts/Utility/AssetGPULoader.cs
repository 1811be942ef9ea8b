using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Preload the prefabs before hand to prevent loading hitches during gameplay
/// </summary>

public class AssetGPULoader : MonoBehaviour
{
    [SerializeField]
    [Tooltip("This is a dummy camera just for preloading.")]
    private Camera gpuLoadingCamera;

    [FormerlySerializedAs("PrefabsToPreload")]
    [Tooltip("All prefabs that need to be preloaded should be listed here.  Any prefab that causes a loading hitch during gameplay should be preloaded")]
    [SerializeField]
    private List<GameObject> prefabsToPreload = null;

    private RenderTexture renderTexture;

    private GameObject quad;
    private MeshRenderer mesh;

    /// <summary>
    /// The last instance to wake replaces any earlier one.
    /// </summary>
    public static AssetGPULoader Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void PreloadAllPrefabs()
    {
        PDLogger.LogAlways("Preloading Prefab Materials");

        Initialize();

        foreach (var prefab in prefabsToPreload)
        {
            PreLoadPrefab(prefab);
        }
    }

    private void Initialize()
    {
        // Built once, on first use. A null mesh marks it as not yet built.
        if (mesh == null)
        {
            renderTexture = new RenderTexture(32, 32, 24);
            renderTexture.Create();
            quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            mesh = quad.GetComponent<MeshRenderer>();
            // One empty slot, so that assigning material later fills it.
            mesh.materials = new Material[1];

            gpuLoadingCamera.targetTexture = renderTexture;
        }
    }

    private void PreLoadPrefab(GameObject prefab)
    {
        Renderer[] renderers = prefab.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in renderers)
        {
            foreach (Material m in r.sharedMaterials)
            {
                TakeSnapshotOfMaterial(m);
            }
        }
    }

    /// <summary>
    /// Renders a small quad with the material once so it is prepared before gameplay needs it.
    /// </summary>
    public void TakeSnapshotOfMaterial(Material m)
    {
        //This was causing crazy hitches on the network host
        //Steam doesn't support Dispatch.Invoke when on another thread
        //Which means we can't send a Dispatch.Invoke message from a network message, it just 
        //hung the instance, and seemed to cause a hang on the other side as well.
        //Since the host isn't even using these loaded materials, we're just going to bail here.
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }
        Initialize();
        // Each call reuses the single quad, so snapshots must run one at a time.
        mesh.material = m;
        var quadPosition = quad.transform.position + new Vector3(0, .5f, 0);

        gpuLoadingCamera.transform.position = quadPosition;
        gpuLoadingCamera.transform.LookAt(quad.transform.position);
        gpuLoadingCamera.Render();
        RenderTexture.active = renderTexture;
        gpuLoadingCamera.targetTexture = null;
        RenderTexture.active = null;
        // Detached so the quad holds no reference to the material between snapshots.
        mesh.material = null;
    }
}
