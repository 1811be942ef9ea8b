/*
 * Builds an explosion's visuals when it starts: pooled debris chunks flung upward, and optionally
 * a distortion plane that faces the main camera, grows and fades. CreateHeatWave records the start
 * time and position that UpdateHeatWave reads each frame. Without image effect support no plane is
 * made, and Update skips it.
 */
using UnityEngine;
using BradaNo.Tools;

public class ExplosionVisualsScript : MonoBehaviour {
	
	public int numberOfChunks = 5;
	
	public GameObject explosionChunk;
	
	public float chunkInitVelocity = 10f;
	
	public float chunkEmitSphereRadius = 1f;
	
	[Tooltip("Create a plane with a distortion texture. Disabling this fixes errors where we can't see the explosion when soft particles is turned on")]
	public bool bCreateHeatwavePlane;
	
	public float MaxHeatWaveSize = 10f;
	
	public float HeatWaveDuration = 2f;
	
	public float HeatWaveDistortion = 10f;
	
	public Shader heatDistortShader;
	
	public Texture2D heatWaveTexture;
	
	private Material heatWaveMaterial;
	
	private GameObject heatWave;
	
	private float explosionInitMoment;
	
	private Vector3 explosionInitPosition;
	
	private float heatWaveSize;
	
	private float explosionTime;
	
	void Start () {
		
		if (bCreateHeatwavePlane)
		{
			CreateHeatWave();
		}
		
		CreateExplosionChunks();
		
		
	}
	
	void CreateHeatWave ()
	{
		
		if (SystemInfo.supportsImageEffects)
		{
			explosionInitMoment = Time.time;
			heatWaveMaterial = new Material(heatDistortShader);
			heatWaveMaterial.SetTexture("_BumpMap", heatWaveTexture);
			heatWave = GameObject.CreatePrimitive(PrimitiveType.Plane);
			// The collider is removed so the visual plane takes no part in physics.
			Destroy(heatWave.GetComponent(typeof(MeshCollider)));
			heatWave.GetComponent<Renderer>().material = heatWaveMaterial;
			heatWave.transform.parent = transform;
			explosionInitPosition = transform.position;
		}
	}
	
	void CreateExplosionChunks ()
	{
		
		for (int i = 0; i < numberOfChunks; i++)
		{
			Vector3 chunkNormal = Random.onUnitSphere * chunkEmitSphereRadius;
			// Mirroring y to a non-negative value keeps every chunk on the upper half of the
			// sphere.
			chunkNormal = new Vector3(chunkNormal.x, Mathf.Abs(chunkNormal.y), chunkNormal.z);//Make sure these only go up, because we don't want them to come from the ground or hurt the player
			GameObject chunkObj = Manager<RRSpawnPool>.Instance.Spawn(explosionChunk, transform.position+chunkNormal, transform.rotation, true) as GameObject;
			
			// Normalising makes the launch speed chunkInitVelocity whatever the emit radius is.
			chunkObj.GetComponent<Rigidbody>().velocity = chunkNormal.normalized * chunkInitVelocity;
			
			chunkObj.transform.SetParent(transform);
		}
	}
	
	void Update () {
		
		if (heatWave != null)
		{
			UpdateHeatWave();
		}

	}
	
	void UpdateHeatWave ()
	{
		heatWave.transform.rotation = Quaternion.FromToRotation(Vector3.up, (Camera.main.transform.position - heatWave.transform.position));
		// The position is reset each frame to the start point plus 0.15 along world z, so the
		// plane does not follow a moving parent.
		heatWave.transform.position = explosionInitPosition + Vector3.forward*.15f;
		
		explosionTime = Time.time-explosionInitMoment;
		
		// Lerp clamps its factor, so the size reaches MaxHeatWaveSize at HeatWaveDuration and
		// stays there; at 1 s of 2, the default maximum of 10 gives 5.
		heatWaveSize = Mathf.Lerp(0f, MaxHeatWaveSize, explosionTime/HeatWaveDuration);
		
		// The distortion is not clamped: with defaults it is 5 at 1 s and 0 at 2 s.
		heatWave.GetComponent<Renderer>().material.SetFloat("_BumpAmt",  (1-(explosionTime/HeatWaveDuration))*HeatWaveDistortion);
		
		heatWave.transform.localScale = new Vector3(heatWaveSize, heatWaveSize, heatWaveSize);
	}
}
