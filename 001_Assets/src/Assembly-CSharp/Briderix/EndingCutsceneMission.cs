/*
 * Ends this escape mission with a win a set number of seconds after it initializes. Actuation
 * passes false and 0.3 to each player's main HUD canvas group fade, and destroying the object
 * re-enables every player's HUD canvas.
 */
using UnityEngine;

public class EndingCutsceneMission : SurvivalMission_escapeWithAssassin {

    [Tooltip("The mission ends at this time with a fade to black before the credits roll")]
    [SerializeField]
    private float TimeUntilFadeToBlack = 25f;

    /// <summary>
    /// Set when the mission initializes; Update measures the fade deadline from this moment.
    /// </summary>
    float momentOfMissionStart = float.MinValue;

    public override RRMission.TypeOfMission MissionType { get { return RRMission.TypeOfMission.EndingCutscene; } }

    public void Update() {
        if (Time.time > momentOfMissionStart + TimeUntilFadeToBlack) {
            MissionOver_Win();
        }
    }

    public void OnDestroy() {
        // Without a game mode there are no players to restore, so it returns early.
        if (RRGameMode.Current == null) {
            return;
        }
        Debug.Log("Reenabling player huds at end of cutscene mission.");
        for (int i = 0; i < RRGameMode.Current.Players.Count; i++) {
            RRGameMode.Current.Players[i].rrHUD.HudCanvas.enabled = true;
        }
    }

    protected override bool AttemptRRInitializeMission() {
        if (!base.AttemptRRInitializeMission()) {
            return false;
        }
        momentOfMissionStart = Time.time;
        return true;
    }

    protected override bool AttemptRRActuateMission() {
        base.AttemptRRActuateMission();

        for (int i = 0; i < RRGameMode.Current.Players.Count; i++) {
            RRGameMode.Current.Players[i].rrHUD.FadeInOrOutMainCanvasGroup(false, 0.3f);
        }

        return true;
    }
}
