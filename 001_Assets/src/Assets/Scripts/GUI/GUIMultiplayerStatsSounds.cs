/*
 * Exposes two public methods that each play one serialized clip through GUIManager.PlayGUISound,
 * passing 1.0 for both numeric arguments.
 */
using UnityEngine;

public class GUIMultiplayerStatsSounds : MonoBehaviour
{
    [SerializeField]
    private AudioClip scoreScaleDownSound;
    [SerializeField]
    private AudioClip roundCompleteTextAnimateSound;

    public void PlayScoreScaleDownSound()
    {
        GUIManager.PlayGUISound(scoreScaleDownSound, 1.0f, 1.0f);
    }
    public void PlayRoundCompleteTextAnimateSound()
    {
        GUIManager.PlayGUISound(roundCompleteTextAnimateSound, 1.0f, 1.0f);
    }
}
