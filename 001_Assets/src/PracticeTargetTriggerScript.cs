using UnityEngine;

public class PracticeTargetTriggerScript : TriggerZone {

    [SerializeField]
    MovingPracticeTargetScript myMovingTarget;

    void Start()
    {
        // A target that appears on trigger is hidden until the player's first entry, so its Update
        // does not run until then.
        if (myMovingTarget.bAppearOnTrigger) myMovingTarget.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        //*If the player enters
        if (other.gameObject.tag == "Player")
        {
            //if this target appears on trigger, appear it
            if (myMovingTarget.bAppearOnTrigger) myMovingTarget.gameObject.SetActive(true); 

            //tell the target 
            myMovingTarget.PlayerEnteredTrigger();
        }
    }
}
