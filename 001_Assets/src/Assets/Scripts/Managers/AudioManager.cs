/*
 * Plays background music through one AudioSource and maps volume settings onto three audio mixer
 * groups. On a scene change it picks the next clip: the menu clip, the scene's own music, or a
 * random unplayed song from the normal or Halloween list. It then raises a fade flag, and Update
 * fades the current song out and swaps in the chosen clip, which a coroutine starts once loaded.
 * Update runs only while there is work: fade and pitch requests enable the component, and starting
 * a song disables it again. A separate request slowly lowers pitch and volume toward floor values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Handles music and sound effects.
/// </summary>
public class AudioManager : RRSessionManagerBase<AudioManager>
{
    #region Fields/Properties

    /// <summary>
    /// Indices into the active song list not yet picked in the current cycle. Each pick removes one
    /// and an empty list is refilled, so no song repeats until all have been drawn.
    /// </summary>
    private readonly List<int> musicIndexesThatHaveNotBeenPlayedYet = new List<int>();

    /// <summary>
    /// At 0.33 per second a song at volume 1 takes about 1 / 0.33 ≈ 3 seconds to fade to 0.
    /// </summary>
    private const float VolumeSubtractionPerSecondOnSongFadeout = 0.33f;
    /// <summary>
    /// Pitch at 1 reaches the 0.1 floor after (1 − 0.1) / 0.05 = 18 seconds. The volume floor is a
    /// fraction of DesiredMusicVolume, e.g. 0.3 × 0.8 = 0.24.
    /// </summary>
    private const float PitchSubtractionPerSecond = 0.05f;
    private const float MinPitchAfterDeath = 0.1f;
    private const float MinVolumePercentAfterDeath = .3f;
    private const float VolumeSubtractionPerSecondOnDeath = 0.03f;


    [Tooltip("A list of song file names. The file paths aren't needed because everything is in the Resources folder.")]
    [SerializeField]
    private string[] MusicList;

    [SerializeField]
    [Tooltip("A list of song file names for halloween mode. The file paths aren't needed because everything is in the Resources folder.")]
    private string[] MusicList_Halloweeen;

    [SerializeField]
    [Tooltip("All of our audio clips will be slotted into this audio source. They'll be loaded in from the resources folder.")]
    private AudioSource musicPlayerAudioSource;

    [Tooltip("The music for the main menu.")]
    [SerializeField]
    private AudioClip mainMenuMusicClip;

    /// <summary>
    /// Pitch the source had at application init; every new song is restored to it, which undoes any
    /// lowering.
    /// </summary>
    private float initMusicPlayerPitch;

    private bool lowerCurrentSongsPitch;

    private bool fadeOutCurrentSong;
    /// <summary>
    /// Set by the fade step once volume reaches zero; Update reacts by swapping songs, and the swap
    /// clears it.
    /// </summary>
    private bool currentSongAllTheWayFadedOut;
    /// <summary>
    /// Clip for the next song; it is replaced as soon as a switch is requested, before the old song
    /// has faded.
    /// </summary>
    private AudioClip currentPlayingAudioClip;

    public float DesiredMusicVolume { get; private set; }
    public float DesiredSoundFxVolume { get; private set; }
    public float DesiredVoiceOverVolume { get; private set; }

    public static string DEBUGnameOfCurrentSong;

    #endregion
    #region RRInitialization / Update

    /// <summary>
    /// Things that will happen the moment the component is created & set to active.
    /// </summary>
    protected override bool Awake()
    {
        if (!base.Awake()) { return false; }

        // Keeps Update off until application init has run, which enables the component itself.
        this.enabled &= IsRRInitializedForApplication;
        return true;
    }

    private void Update()
    {
        // The fade step may set the faded-out flag, and the swap below then acts on it in the same
        // frame.
        ManageCurrentSongFadingOut();
        if (currentSongAllTheWayFadedOut)
        {
            StopCurrentSongAndPlayNewOne();
        }
        if (lowerCurrentSongsPitch)
        {
            GraduallyLowerPitchAndVolumeOfCurrentSong();
        }
    }
    #endregion
    #region RRSessionManagerBase implementation
    protected override bool AttemptToRRInitializeForTheApplication()
    {
        if (!base.AttemptToRRInitializeForTheApplication())
        {
            return false;
        }
        //load the volume from the audio mixer so that our stored desired volume variables can remain accurate
        float musicLevel;
        // Reads the mixer's current exposed parameter values so the Desired* properties start out
        // in step with the mixer.
        Manager<RROverseer>.Instance.GeneralData.MusicAudioMixerGroup.audioMixer.GetFloat("musicVolume", out musicLevel);
        DesiredMusicVolume = musicLevel;

        float sfxLevel;
        Manager<RROverseer>.Instance.GeneralData.SoundFXAudioMixerGroup.audioMixer.GetFloat("sfxVolume", out sfxLevel);
        DesiredSoundFxVolume = sfxLevel;

        float dialogueLevel;
        Manager<RROverseer>.Instance.GeneralData.VoiceOverAudioMixerGroup.audioMixer.GetFloat("dialogueVolume", out dialogueLevel);
        DesiredVoiceOverVolume = dialogueLevel;

        initMusicPlayerPitch = musicPlayerAudioSource.pitch;
        this.enabled = true;
        return true;
    }

    protected override bool AttemptToRRInitializeForTheScene()
    {
        // Menu and garage share one clip and keep it playing across those scenes, and the Empty
        // scene leaves music unchanged. Any other scene uses its SceneSpecificMusicPlayer's clip
        // if one exists, otherwise a random song from the list.
        if (RRScene.MainMenu.IsCurrent() || RRScene.Garage.IsCurrent())
        {
            if (currentPlayingAudioClip != mainMenuMusicClip)
            {
                FadeOutCurrentSongToSwitchToNewOne(mainMenuMusicClip);
            }
        }
        else if (!RRScene.Empty.IsCurrent())
        {
            if (Manager<SceneSpecificMusicPlayer>.Instance)
            {
                FadeOutCurrentSongToSwitchToNewOne(Manager<SceneSpecificMusicPlayer>.Instance.AudioSource.clip);
            }
            else
            {
                FadeOutCurrentSongToSwitchToNewOne();
            }
        }
        return true;
    }
    protected override bool AttemptRRTeardownForScene()
    {
        if (Manager<SceneSpecificMusicPlayer>.Instance != null)
        {
            Manager<SceneSpecificMusicPlayer>.Instance.RRTeardownForScene();            
        }
        return true;
    }
    #endregion
    #region Volume Adjustments/Settings
    public void SetMusicVolume(float volume)
    {
        // Music sits 3 dB below the common curve and voice-over 2 dB above it. Each property
        // stores the 0–1 input, not the dB value.
        Manager<RROverseer>.Instance.GeneralData.MusicAudioMixerGroup.audioMixer.SetFloat("musicVolume", CalculateAudioMixerVolume(volume) - 3f);
        DesiredMusicVolume = volume;
    }

    public void SetSoundFxVolume(float volume)
    {
        Manager<RROverseer>.Instance.GeneralData.SoundFXAudioMixerGroup.audioMixer.SetFloat("sfxVolume", CalculateAudioMixerVolume(volume));
        DesiredSoundFxVolume = volume;
    }

    public void SetVoiceOverVolume(float volume)
    {
        Manager<RROverseer>.Instance.GeneralData.VoiceOverAudioMixerGroup.audioMixer.SetFloat("dialogueVolume", CalculateAudioMixerVolume(volume) + 2);
        DesiredVoiceOverVolume = volume;
    }

    // Helper function to avoid redundant code
    private float CalculateAudioMixerVolume(float volume)
    {
        // Maps a 0–1 setting linearly onto −40..0 dB, with exactly 0 mapped to −80 dB for silence.
        // For example, 0.5 gives (1 − 0.5) × −40 = −20 dB and 1 gives 0 dB. Values just above 0
        // land near −40 dB, not at −80 dB.
        if (volume == 0f)
        {
            return -80f;
        }
        else
        {
            return ((1f - volume) * -40f);
        }
    }
    #endregion
    #region Public Methods
    public void GraduallyLowerCurrentSongPitch()
    {
        // With the DisableMusic debug flag the component is switched off instead, so no lowering
        // happens.
        if (RRDebug.DisableMusic)
        {
            PDLogger.LogWarning(this, "Disabling music due to debug setting");
            this.enabled = false;
            return;
        }

        lowerCurrentSongsPitch = true;
        this.enabled = true;
    }
    public void ClearSongListAtEndOfPlayThrough()
    {
        // Emptying the list makes the next pick rebuild it from whichever song list the current
        // game mode selects.
        musicIndexesThatHaveNotBeenPlayedYet.Clear();
    }
    #endregion
    #region Private Methods

    private void FadeOutCurrentSongToSwitchToNewOne(AudioClip clip = null)
    {
        if (RRDebug.DisableMusic)
        {
            Debug.LogWarning("Disabling music due to debug setting", gameObject);
            this.enabled = false;
            return;
        }

        // The next clip is chosen right away while the old one is still audible, and Update
        // performs the fade and the swap.
        fadeOutCurrentSong = true;
        this.enabled = true;

        PickNextSongToPlayAndLoadIt(clip);
    }

    private void SetVolumeForSceneSpecificMusicPlayerIfOneExists(float volume)
    {
        if (Manager<SceneSpecificMusicPlayer>.Instance != null)
        {
            var audioSource = Manager<SceneSpecificMusicPlayer>.Instance.AudioSource;
            if (audioSource != null)
                audioSource.volume = volume;
        }
    }

    private void BuildSongIndicesList()
    {
        musicIndexesThatHaveNotBeenPlayedYet.Clear();

        string[] songList;

        // The Halloween campaign uses its own list, and a missing game mode falls back to the
        // normal list.
        if (RRGameMode.Current != null && RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Halloween)
        {
            songList = MusicList_Halloweeen;
        }
        else
        {
            songList = MusicList;
        }

        for (int i = 0; i < songList.Length; i++)
        {
            musicIndexesThatHaveNotBeenPlayedYet.Add(i);
        }
    }

    ///<summary>
    ///See if we need to start fading out the current song
    ///</summary>
    private void ManageCurrentSongFadingOut()
    {
        // Frames whose unscaled delta is one second or more are skipped, so a long hitch can't
        // drop the volume in one step. Unscaled time lets the fade run even when Time.timeScale is
        // 0.
        if (fadeOutCurrentSong && Time.unscaledDeltaTime < 1f)
        {

            // currentPlayingAudioClip already holds the next clip. A null pick therefore counts as
            // fully faded at once, and PlayNextSong then reports the null clip.
            if (musicPlayerAudioSource.volume > 0 && currentPlayingAudioClip != null)
            {
                musicPlayerAudioSource.volume -= VolumeSubtractionPerSecondOnSongFadeout * Time.unscaledDeltaTime;
            }
            else
            {
                currentSongAllTheWayFadedOut = true;
            }
        }
    }

    ///<summary>
    ///makes the current song play at a lower volume and lower pitch
    ///</summary>
    private void GraduallyLowerPitchAndVolumeOfCurrentSong()
    {
        if (musicPlayerAudioSource.pitch > MinPitchAfterDeath)
        {
            // Uses scaled deltaTime, unlike the fade, so this lowering pauses while the time scale
            // is 0.
            musicPlayerAudioSource.pitch -= PitchSubtractionPerSecond * Time.deltaTime;
        }
        // Volume stops dropping at 30% of DesiredMusicVolume. A new song resets volume to 1 and
        // pitch to the initial value.
        if (musicPlayerAudioSource.volume > MinVolumePercentAfterDeath * DesiredMusicVolume)
        {
            musicPlayerAudioSource.volume -= VolumeSubtractionPerSecondOnDeath * Time.deltaTime;
        }
    }

    ///<summary>
    ///Restore the audio source, and stop doing fading out type stuff
    ///</summary>
    private void StopCurrentSongAndPlayNewOne()
    {
        // Both fade flags are cleared before the next song starts so Update doesn't repeat the
        // swap on the following frame.
        musicPlayerAudioSource.Stop();
        musicPlayerAudioSource.clip = null;
        fadeOutCurrentSong = false;
        currentSongAllTheWayFadedOut = false;

        PlayNextSong();
    }

    private void PickNextSongToPlayAndLoadIt(AudioClip clip = null)
    {
        // An explicit clip bypasses the playlist and leaves the unplayed list untouched.
        if (clip)
        {
            currentPlayingAudioClip = clip;
            return;
        }

        if (musicIndexesThatHaveNotBeenPlayedYet.Count == 0)
        {
            BuildSongIndicesList();
        }

        if (musicIndexesThatHaveNotBeenPlayedYet.Count > 0)
        {
            // Draws one remaining index via the list's Random extension. Clips are loaded from
            // Resources by file name, so each entry must match an asset name there.
            var randomSongIndex = musicIndexesThatHaveNotBeenPlayedYet.Random();
            string songName;

            if (RRGameMode.Current != null && RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Halloween)
            {
                songName = MusicList_Halloweeen[randomSongIndex];
                currentPlayingAudioClip = Resources.Load<AudioClip>(MusicList_Halloweeen[randomSongIndex]);
            }
            else
            {
                songName = MusicList[randomSongIndex];
                currentPlayingAudioClip = Resources.Load<AudioClip>(MusicList[randomSongIndex]);
                DEBUGnameOfCurrentSong = MusicList[randomSongIndex];
            }

            // A name with no matching asset leaves the clip null. The index is still removed
            // below, so that song is skipped for the rest of the cycle.
            if (currentPlayingAudioClip == null)
            {
                PDLogger.LogWarning(this, "Audio clip is null. You probably have a song in your list that isn't named properly. Song name in array is " + songName);
                RRUtility.ErrorPause();
            }

            musicIndexesThatHaveNotBeenPlayedYet.Remove(randomSongIndex);
        }
        else
        {
            // Reached only when the active song list itself has no entries.
            PDLogger.Log(this, "No song will be played because the list of songs that haven't been played, for the current game mode, seems to be empty");
        }
    }

    private void PlayNextSong()
    {
        musicPlayerAudioSource.clip = currentPlayingAudioClip;

        if (musicPlayerAudioSource.clip != null)
        {
            StartCoroutine(StartPlayingNextSong());
        }
        else
        {
            PDLogger.LogWarning("Null song in the music player.");
            RRUtility.ErrorPause();
        }
    }

    private IEnumerator StartPlayingNextSong()
    {
        // Polls every half second until the clip's audio data is loaded. It then resets volume,
        // doppler and pitch, starts playback and disables the component so Update stops running.
        while (true)
        {
            if (musicPlayerAudioSource.clip.loadState == AudioDataLoadState.Loaded)
            {

                musicPlayerAudioSource.volume = 1f;
                musicPlayerAudioSource.dopplerLevel = 0f;
                musicPlayerAudioSource.pitch = initMusicPlayerPitch;
                musicPlayerAudioSource.Play();

                this.enabled = false;
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion
}
