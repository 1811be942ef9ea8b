/*
 * Advanced car variant for the run-over mode. On Start it logs an error, pointing at this object,
 * if its AI controller's GameObject lacks an RRAdvancedCarRunOverTargetAIController component.
 */
using BradaNo.Tools.Presentation;
using UnityEngine;

public class RRRunOverPlayerCar : RRAdvancedCar
{
    #region INSPECTOR REFERENCES
    [PDHeader("RUN-OVER-TARGET CAR SETUP")]
    [Range(0.0f, 1.0f)]
    public float maxSpeedPercentage = 0.5f;
    #endregion

    #region MONO LIFE CYCLE METHODS
    private void Start()
    {
        if(!thisCar.AIController.GetComponent<RRAdvancedCarRunOverTargetAIController>())
        {
            Debug.LogError("OUR RUN-OVER-PLAYER-CAR DOES NOT HAVE THE APPROPRIATE AI PREFAB FOR THIS TYPE OF CAR!!!", gameObject);
        }
    }
    public override void OnValidate()
    {
        base.OnValidate();
    }
    #endregion
}
