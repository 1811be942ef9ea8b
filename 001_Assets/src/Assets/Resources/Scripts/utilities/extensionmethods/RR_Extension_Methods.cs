/*
 * Plays audio sources with game-aware routing: online play and single-player games play directly,
 * nothing plays when no game mode is active, and local multi-player games go through a splitscreen
 * path that flattens the sound to 2D and scales volume by the nearest player's distance.
 */
using UnityEngine;
using System.Collections.ObjectModel;

public static class RRExtensionMethods
{
    /// <summary>
    /// Distance at which the splitscreen volume factor reaches zero; beyond it the factor turns
    /// negative.
    /// </summary>
    private const float MaxAudibleDistance = 100f;

    public static void RRPlay(this AudioSource source, bool sourceHasConstantVolume = true)
    {
        if (source == null)
        {
            return;
        }

        if (OnlineMultiplayerController.onlineModeOn)
        {
            source.Play();
            return;
        }

        if (RRGameMode.Current == null)
        {
            return;
        }

        if (RRGameMode.Current.Players.Count > 1)
        {
            SplitscreenAudioPlay(source, sourceHasConstantVolume);
        }
        else
        {
            source.Play();
        }
    }

    static void SplitscreenAudioPlay(AudioSource source, bool sourceHasConstantVolume)
    {
        if (source == null)
        {
            return;
        }

        if (!RRGameMode.IsCurrentPlaythroughInitialized)
        {
            return;
        }

        // Find or create the SetupForSplitscreenAudio attached to us.  we create one here because old objects may not have one
        SetupForSplitscreenAudio setup = source.GetComponent<SetupForSplitscreenAudio>();

        if (setup == null)
        {
            setup = source.gameObject.AddComponent<SetupForSplitscreenAudio>();

            if (sourceHasConstantVolume)
            {
                setup.sourceVolumeForConstantVolumeSource = source.volume;
            }

            source.spatialBlend = 0; // 2d
        }

        // The volume stored on first use is the base, so each later play restarts from it instead
        // of compounding the distance scaling.
        if (sourceHasConstantVolume)
        {
            source.volume = setup.sourceVolumeForConstantVolumeSource;
        }

        // Starts far away so any real player is closer; with the nearest player 25 units off,
        // volume becomes volume * (1 - 25/100), i.e. 75%.
        Vector3 closestToSource = new Vector3(9999, 9999, 9999);
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
        {
            var player = players[i];

            Vector3 vectorToPlayer = player.actor.VehicleTransform.position - source.transform.position;
            
            if (vectorToPlayer.sqrMagnitude < closestToSource.sqrMagnitude)
                closestToSource = vectorToPlayer;
        }

        // The closer the nearest player, the louder we get
        source.volume = source.volume * (1 - (closestToSource.magnitude / MaxAudibleDistance));
        
        source.Play();
    }
}
