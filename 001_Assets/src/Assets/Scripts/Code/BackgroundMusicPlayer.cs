/*
 * Starts scene music from the attached AudioSource once the base scene initialization succeeds.
 * OnValidate and Reset clear playOnAwake, so sound waits for that initialization step instead of
 * starting on Awake, and the AudioSource getter adds the component when it is missing.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

[RequireComponent(typeof(AudioSource))]
public class SceneSpecificMusicPlayer : RRSceneManagerBase<SceneSpecificMusicPlayer>
{
	[SerializeField, HideInInspector]
	AudioSource audioSource;
	public AudioSource AudioSource
	{
		get
		{
			if (audioSource == null)
			{
				bool componentWasCreated;
				audioSource = this.GetOrAddComponent<AudioSource>(out componentWasCreated);
				// Only a freshly added source is reported, since it has no clip assigned yet.
				if (componentWasCreated)
				{
					PDLogger.LogErrorFormat(this, "{0} is missing an {1}. One is being added, and you should assign an appropriate audio clip.", typeof(SceneSpecificMusicPlayer), typeof(AudioSource));
					RRUtility.ErrorPause();
				}
			}
			return audioSource;
		}
	}

	void OnValidate()
	{
		if (AudioSource != null)
			AudioSource.playOnAwake = false;
	}
	void Reset()
	{
		OnValidate();
	}

	protected override bool AttemptToRRInitializeForTheScene()
	{
		if (!base.AttemptToRRInitializeForTheScene())
			return false;

		AudioSource.Play();

		return true;
	}
}
