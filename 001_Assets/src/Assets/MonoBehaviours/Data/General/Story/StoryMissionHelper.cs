/*
 * Plays one story segment on the overseer's GameObject. InitializeNewSegment resets state and
 * enables the component. Update then waits until time spent in gameplay passes the delay, shows
 * the speaker portrait, plays a bookend sound and then the voice clip. Each frame it also handles
 * the pause menu, shows and hides subtitles on every player's HUD, and detects the end of the
 * clip. EndOfStorySegment disables the component and raises StorySegmentEndingAction, directly for
 * mission endings and otherwise after a second bookend sound. StopDialogue does the same cleanup
 * without the sound or the event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.ObjectModel;
using System;

using I2.Loc;

public class StoryMissionHelper : MonoBehaviour
{
    private UnityEngine.AudioSource audioSource;
    /// <summary>
    /// Created on first access and routed to the voice-over mixer group; later accesses reuse the
    /// same source.
    /// </summary>
    private UnityEngine.AudioSource StorySegmentAudioSource
    {
        get
        {
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
                audioSource.outputAudioMixerGroup = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.VoiceOverAudioMixerGroup;
            }
            return audioSource;
        }
    }

    private StorySegment currentSegment;
    private StorySegment.DialogueSetType currentSegmentDialogueType;
    private AudioClip storyAudioClip;

    /// <summary>
    /// Index of the latest subtitle whose start time has been reached, or -1 before the first one.
    /// </summary>
    private int currentSubtitleIndex;
    /// <summary>
    /// Subtitle currently shown on the HUDs, or null when none is shown.
    /// </summary>
    private int? activeSubtitleIndex;

    private const float StandardDelayBeforePlayingKillDialogue = 0.6f;
    private const float StandardDelayBeforePlayingMissionEndDialogue = 1.0f;

    private bool hasBegun;
    private float timeDelay;
    /// <summary>
    /// Counts unscaled time only while gameplay mode is active, so the start delay does not advance
    /// outside gameplay.
    /// </summary>
    private float timeSinceGamePlayActive;
    /// <summary>
    /// Set once the clip has reached 0.5 s, so that the time of 0 before playback is not mistaken
    /// for the end.
    /// </summary>
    private bool hasPlayedForMoreThanHalfASecond;

    /// <summary>Occurs when a story segment has finished playing out.</summary>
    public event System.Action StorySegmentEndingAction;

    private void Update()
    {
        // Without a game mode there are no players or HUDs, so the segment ends at once.
        if (RRGameMode.Current == null)
        {
            EndOfStorySegment();
            return;
        }

        if (RROverseer.IsGameplayModeActive)
        {
            timeSinceGamePlayActive += Time.unscaledDeltaTime;
        }

        if (!hasBegun && timeSinceGamePlayActive > timeDelay)
        {
            hasBegun = true;
            ShowCharacterPortrait();
            // The voice clip starts only after the bookend sound finishes, so the two never
            // overlap.
            System.Action startAudio = delegate()
            {
                StorySegmentAudioSource.clip = storyAudioClip;
                StorySegmentAudioSource.Play();
            };
            StartCoroutine(PlayBeginningOrEndingSound(startAudio));
        }

        CheckForAudioPauseOrUnPause();
        UpdateSubtitles();
        CheckForEndOfAudioClip();
    }

    /// <summary>
    /// Initializes everything and readies this behaviour to play a given segment.
    /// </summary>
    /// <param name="segment">Segment.</param>
    public void InitializeNewSegment(StorySegment segment, StorySegment.DialogueSetType dialogueType)
    {
        this.enabled = true;
        timeSinceGamePlayActive = 0f;
        hasBegun = false;
        hasPlayedForMoreThanHalfASecond = false;
        activeSubtitleIndex = null;
        currentSegment = segment;
        currentSegmentDialogueType = dialogueType;
        storyAudioClip = segment.Audio;
        storyAudioClip.LoadAudioData();
        currentSubtitleIndex = -1;
        // Also creates the lazily built audio source if it does not exist yet.
        UpdateSubtitles();

        // KillParticipant is not in this branch and uses only the segment's own delay. Example: a
        // TimeDelay of 0.4 on KillActor gives 1.0 s.
        if (currentSegmentDialogueType == StorySegment.DialogueSetType.KillAdvancedCar 
            || currentSegmentDialogueType == StorySegment.DialogueSetType.KillActor)
        {
            timeDelay = segment.TimeDelay + StandardDelayBeforePlayingKillDialogue;
        }
        else if (currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingWin 
            || currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingFail)
        {
            timeDelay = segment.TimeDelay + StandardDelayBeforePlayingMissionEndDialogue;
        }
        else
        {
            timeDelay = segment.TimeDelay;
        }
    }

    private void CheckForAudioPauseOrUnPause()
    {
        if (hasBegun)
        {
            if (StorySegmentAudioSource.isPlaying && GUIManager.PauseMenu.GameIsInPauseMenu)
            {
                // Mission ending dialogue keeps playing in the pause menu, and all other types are
                // paused.
                if (currentSegmentDialogueType != StorySegment.DialogueSetType.MissionEndingFail && currentSegmentDialogueType != StorySegment.DialogueSetType.MissionEndingWin)
                {
                    StorySegmentAudioSource.Pause();
                }
            }
            else if (!StorySegmentAudioSource.isPlaying && !GUIManager.PauseMenu.GameIsInPauseMenu)
            {
                StorySegmentAudioSource.UnPause();
            }
        }
    }

    private void ShowCharacterPortrait()
    {
        ReadOnlyCollection<StorySubtitle> subtitles = currentSegment.Subtitles;
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0, n = players.Count; i < n; ++i)
        {
            try
            {
                // The portrait belongs to the next subtitle's speaker, which is subtitle 0 at the
                // start since the index is -1. A larger index is clamped to the last subtitle and
                // logged.
                int showSubtitleIndex = currentSubtitleIndex + 1;
                if(showSubtitleIndex >= subtitles.Count)
                {
                    showSubtitleIndex = subtitles.Count - 1;
                    BradaNo.Tools.Logging.PDLogger.LogErrorFormat("Unable to load character portrait.  CurrentSubtitleIndex: {0}, subtitles size: {1}, segment guid: {2}, segment name: {3}",
                        currentSubtitleIndex, subtitles.Count, currentSegment.GUID, currentSegment.DisplayName);
                }
                players[i].rrHUD.ShowCharacterPortrait(
                    subtitles[showSubtitleIndex].Speaker.HudPortraitAnimatorController,
                    ScriptLocalization.Get("Story/Characters/" + subtitles[showSubtitleIndex].Speaker.ID, false),
                    currentSegmentDialogueType
                    );
            }
            catch(ArgumentOutOfRangeException e)
            {
                BradaNo.Tools.Logging.PDLogger.LogException(e);
                BradaNo.Tools.Logging.PDLogger.LogErrorFormat("Unable to load character portrait.  CurrentSubtitleIndex: {0}, subtitles size: {1}, segment guid: {2}, segment name: {3}",
                    currentSubtitleIndex, subtitles.Count, currentSegment.GUID, currentSegment.DisplayName);
            }
        }
    }

    private void UpdateSubtitles()
    {
        if (StorySegmentAudioSource.isPlaying)
        {
            ReadOnlyCollection<StorySubtitle> subtitles = currentSegment.Subtitles;
            if (currentSubtitleIndex < subtitles.Count)
            {
                float time = StorySegmentAudioSource.time;
                // Moves forward to the last subtitle whose StartTime has been reached, stopping at
                // the first later one, so subtitles are expected in start-time order. Example:
                // starts 0, 2 and 5 at time 3.1 move the index from -1 to 1.
                for (int i = currentSubtitleIndex + 1; i < subtitles.Count && time >= subtitles[i].StartTime; ++i)
                {
                    currentSubtitleIndex = i;
                }

                if (currentSubtitleIndex >= 0 && activeSubtitleIndex != currentSubtitleIndex)
                {
                    // An EndTime of 0 means the subtitle has no end of its own and stays until
                    // another one replaces it or the segment ends.
                    if (time < subtitles[currentSubtitleIndex].EndTime || subtitles[currentSubtitleIndex].EndTime == 0f)
                    {
                        activeSubtitleIndex = currentSubtitleIndex;
                        // Localization key is "Story/Subtitles/" plus the segment GUID for
                        // subtitle 0, with ".index" added for later ones, e.g. ".2".
                        string key = "Story/Subtitles/" + currentSegment.GUID +
                            (currentSubtitleIndex > 0 ? "." + currentSubtitleIndex : string.Empty);
                        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
                        for (int i = 0, n = players.Count; i < n; ++i)
                        {
                            players[i].rrHUD.ShowDialogueSubtitle(ScriptLocalization.Get(key), currentSegmentDialogueType);
                        }
                    }
                }

                StorySubtitle activeSubtitle = activeSubtitleIndex.HasValue ? currentSegment.Subtitles[activeSubtitleIndex.Value] : null;
                if (activeSubtitle != null && activeSubtitle.EndTime != 0f && time >= activeSubtitle.EndTime)
                {
                    activeSubtitleIndex = null;

                    ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
                    for (int i = 0, n = players.Count; i < n; ++i)
                    {
                        // Within the first 2 s after a level load the HUD hides without
                        // transition.
                        if (Time.timeSinceLevelLoad > 2f)
                        {
                            players[i].rrHUD.HideDialogueSubtitleAndPortrait(false);
                        }
                        else
                        {
                            // hide instantly
                            players[i].rrHUD.HideDialogueSubtitleAndPortrait(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A playback time of exactly 0 after the clip has passed 0.5 s is taken as the end of the
    /// clip.
    /// </summary>
    private void CheckForEndOfAudioClip()
    {
        if (!hasPlayedForMoreThanHalfASecond)
        {
            if (StorySegmentAudioSource.time >= 0.5f)
            {
                hasPlayedForMoreThanHalfASecond = true;
            }
        }
        else if (StorySegmentAudioSource.time == 0)
        {
            Debug.Log("End of story segment audio clip");
            EndOfStorySegment();
        }
    }

    private void EndOfStorySegment()
    {
        // Disabling stops Update, so the end is handled only once per segment.
        this.enabled = false;
        storyAudioClip.UnloadAudioData();
        HideAllSubtitlesOnHUDs();
        StorySegmentAudioSource.Stop();
        // Mission endings raise the event immediately without the closing bookend sound. Other
        // types play it first and raise the event only if it has subscribers.
        if(currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingFail 
            || currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingWin)
        {
            StorySegmentEndingAction();
        }
        else
        {
            System.Action startNextAudioSegment = delegate() { if (StorySegmentEndingAction != null) { StorySegmentEndingAction(); } };
            StartCoroutine(PlayBeginningOrEndingSound(startNextAudioSegment));
        }

    }

    /// <summary>
    /// Used by StoryMissionDialogueManager.StopAllDialogue.
    /// </summary>
    public void StopDialogue()
    {
        this.enabled = false;
        storyAudioClip.UnloadAudioData();
        HideAllSubtitlesOnHUDs();
        StorySegmentAudioSource.Stop();
    }

    /// <summary>
    /// Plays the dialogueEndAudio clip on a temporary GameObject, waits for its length, destroys
    /// the object and then calls soundFinished if a game mode still exists.
    /// </summary>
    private IEnumerator PlayBeginningOrEndingSound(System.Action soundFinished)
    {
        GameObject bookendSoundGameObject = new GameObject();
        AudioSource staticSoundEffectAudioSource = bookendSoundGameObject.AddComponent<AudioSource>();
        staticSoundEffectAudioSource.outputAudioMixerGroup = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.VoiceOverAudioMixerGroup;
        staticSoundEffectAudioSource.clip = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.StoryAudio.dialogueEndAudio;
        staticSoundEffectAudioSource.Play();

        // This assumes the start and end sounds are the same (if we ever change one we must account for this)
        // Waits the lenght of the start sound to continue so there are no overlaps in sound
        if (currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingFail || currentSegmentDialogueType == StorySegment.DialogueSetType.MissionEndingWin
            || RROverseer.IsGamePaused)
        {
            // WaitForSeconds counts scaled time, so the real-time wait is used for mission endings
            // and while the game is paused.
            yield return RRUtility.WaitForRealSeconds(staticSoundEffectAudioSource.clip.length);
        }
        else
        {
            yield return new WaitForSeconds(staticSoundEffectAudioSource.clip.length);
        }
        Destroy(bookendSoundGameObject);
        if (RRGameMode.Current != null)
        {
            soundFinished();
        }
    }

    private void HideAllSubtitlesOnHUDs()
    {
        if (RRGameMode.Current != null)
        {
            ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
            // HUDs are hidden only when a subtitle is currently shown.
            if (activeSubtitleIndex != null)
            {
                for (int i = 0, n = players.Count; i < n; ++i)
                {
                    if (Time.timeSinceLevelLoad > 2f)
                    {
                        players[i].rrHUD.HideDialogueSubtitleAndPortrait(false);
                    }
                    else
                    {
                        // hide instantly
                        players[i].rrHUD.HideDialogueSubtitleAndPortrait(true);
                    }
                }
            }
        }
    }
}
