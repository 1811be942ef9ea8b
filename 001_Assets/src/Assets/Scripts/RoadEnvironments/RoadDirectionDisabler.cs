/*
 * Once a mission exists, activates or deactivates its GameObject depending on whether the mission
 * runs reversed, then stops checking.
 */
using BradaNo.Tools;
using UnityEngine;

public class RoadDirectionDisabler : MonoBehaviour {

    public enum RoadDirectionDisablerState { ActiveOnReverse, ActiveOnFoward }
    [SerializeField]
    private RoadDirectionDisablerState roadDirectionState;

    void Update() {
        if (RRGameMode.Current != null && RRGameMode.Current.CurrentMission != null) {
            bool newState = false;
            // An ActiveOnFoward object stays on for a forward mission and goes off for a reversed
            // one; ActiveOnReverse does the opposite.
            if (roadDirectionState == RoadDirectionDisablerState.ActiveOnFoward && !RRGameMode.Current.CurrentMission.IsMissionReversed) {
                newState = true;
            }
            else if (roadDirectionState == RoadDirectionDisablerState.ActiveOnReverse && RRGameMode.Current.CurrentMission.IsMissionReversed) {
                newState = true;
            }
            gameObject.SetActive(newState);
            enabled = false;
        }
    }
}
