/*
 * Counts on each actor's bike how many shortcut trigger boxes it is inside, incrementing on entry
 * and decrementing on exit.
 */
using UnityEngine;

public class ShortcutZone : TriggerZone
{
    protected override Color GizmoColor { get { return new Color(0.1f, 0f, 1f, 0.3f); } }
   
    void OnTriggerEnter(Collider other) {
        RRActorUnchangingElements myActorScript = other.transform.GetComponent<RRActorUnchangingElements>();
        if(myActorScript != null) {
            // A counter rather than a flag keeps overlapping boxes from clearing each other.
            myActorScript.myBikeScript.inShortcutTriggerBoxCount++;
        }
    }

    void OnTriggerExit(Collider other) {
        RRActorUnchangingElements myActorScript = other.transform.GetComponent<RRActorUnchangingElements>();
        if (myActorScript != null) {
            myActorScript.myBikeScript.inShortcutTriggerBoxCount--;
        }
    }
}
