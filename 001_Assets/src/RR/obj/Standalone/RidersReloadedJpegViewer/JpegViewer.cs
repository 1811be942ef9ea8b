using BradaNo.Tools;
using UnityEngine;

public class JpegViewer : MonoBehaviour
{			
	#region Serialized Fields
	/// <summary> The number of frames in the sequence. </summary>
	[SerializeField]
	private int numberOfFrames;
	
	/// <summary> The frames per second of the playback.  Defaults to 30.</summary>
	[SerializeField]
	private float frameRate = 30.0f;
		
	/// <summary>
	/// The custom filename syntax.  Expects a '{0:d#}' format modifier.
	/// The # must equal the width of the playback, and is used to determine
	/// the placement of the frame number in the file name 
	/// example: jpg123. '0:d3' means the placeholder is three characters long.
	/// </summary>
	[SerializeField]
	private string fileName;
	#endregion
	
	#region Private Fields
	/// <summary> Array of frames to playback </summary>
	private Texture2D[] frames;
	
	/// <summary> The time playback started. </summary>
	private float startTime;
	#endregion
	
	#region Public Fields
	/// <summary> Whether playback is in progress. </summary>
	[System.NonSerialized]
	public bool isPlaying;
	#endregion
	
	#region Properties
	/// <summary> The length of the sequence in seconds. </summary>
	public float Length
	{
		// 90 frames at 30 fps gives 3 seconds. A frameRate of 0 yields float infinity.
		get { return numberOfFrames / frameRate; }
	}
	#endregion
	
	#region Unity Lifecycle
	/// <summary> Load textures and set material. </summary>
	private void Start()
	{	
		frames = new Texture2D[numberOfFrames];		
		
		for (int i = 0; i < numberOfFrames; i++)
		{
			// Frame numbers start at 1 and are always padded to three digits. A base name "intro"
			// loads intro001, intro002, and so on from Resources.
			frames[i] = (Texture2D) Resources.Load(string.Format(fileName + "{0:d3}", i + 1));
		}	
		
		// Shows the first image before playback starts; this needs numberOfFrames of at least 1.
		GetComponent<UITexture>().mainTexture = frames[0];		
	}
	
	/// <summary> Shows the frame for the current playback time. </summary>
	private void Update()
	{
		if (isPlaying)
		{
			// The index comes from elapsed time rather than a per-Update counter, so slow frames
			// skip images: 0.5 s at 30 fps gives index 15.
			int frameIndex = (int)((Time.time - startTime) * frameRate);
			
			// With 90 frames, playback stops once the index reaches 91. Until then, indices past
			// 89 are clamped below, so the last image holds.
			if (frameIndex >= frames.Length + 1)
			{
				isPlaying = false;
			}
			
			if (frameIndex >= frames.Length)
			{
				frameIndex = frames.Length - 1;
			}
			
			GetComponent<UITexture>().mainTexture = frames[frameIndex];
		}
	}
#endregion
	
#region Public Methods
	/// <summary> Starts playback. </summary>
	public void Play()
	{
		startTime = Time.time;
		isPlaying = true;
		// Time.time is scaled, so a timeScale of 0 would freeze the frame index; Play forces it to
		// 1.
		Time.timeScale = 1;
	}
	
	public void Stop()
	{
		isPlaying = false;
	}
#endregion	
}
