/*
 * At start, clones the car horn prefab from the overseer's TauntData as a child of this object and
 * gives its AudioSource to the referenced car. A missing overseer stops it silently. A missing
 * TauntData, car, prefab or prefab AudioSource stops it with a warning.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class AddHonkAudioSourceAsChild : MonoBehaviour
{
    [SerializeField]
    private RRCar car;

    private void Start()
    {
        if (Manager<RROverseer>.Instance == null)
        {
            return;
        }

        if (Manager<RROverseer>.Instance.TauntData == null)
	    {
            PDLogger.LogWarningFormat(this, "TauntData is inaccessible.\nParent Name: '{0}'", transform.parent.name);
            return;
	    }

        if (car == null)
        {
            PDLogger.LogWarningFormat(this, "AddHonkAudioSourceAsChild is missing car reference.\nParent Name: '{0}'", transform.parent.name);
            return;
        }

        var tauntData = Manager<RROverseer>.Instance.TauntData;
        var hornPrefab = tauntData.CarHornPrefab;
        if (hornPrefab == null)
        {
            PDLogger.LogWarning(this, "TauntData does not contain a CarHornPrefab.");
            return;
        }

	    if (hornPrefab.GetComponent<AudioSource>() == null)
	    {
            PDLogger.LogWarning(hornPrefab, "TauntData CarHornPrefab does not have an audio source.");
            return;
        }

        // The clone is made only after every check passes, so any failed check leaves the car's
        // horn source as it was.
        var hornInstance = Instantiate(hornPrefab);

        gameObject.AddChild(hornInstance, true);
        car.carHornAudioSource = hornInstance.GetOrAddComponent<AudioSource>();
    }
}
