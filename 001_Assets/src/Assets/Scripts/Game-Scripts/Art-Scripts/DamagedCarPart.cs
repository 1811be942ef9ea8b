/*
 * Deactivates a fallen damaged mesh 7 seconds after it is enabled. It also removes the mesh from
 * the traffic manager's active list, freeing a slot under the cap on falling parts.
 */
using UnityEngine;
using BradaNo.Tools;

public class DamagedCarPart : MonoBehaviour
{
    float timeUntilDisable = 0;
    const float MaxLifeSpan = 7;

    void OnEnable ()
	{
        timeUntilDisable = 0;
    }

    void Update()
    {
        timeUntilDisable += Time.deltaTime;
        if(timeUntilDisable > MaxLifeSpan)
        {
            DisableThisDamageMesh();
            gameObject.SetActive(false);
        }
    }

    public void DisableThisDamageMesh()
    {
        timeUntilDisable = 0;
        Manager<RRTrafficManager>.Instance.activeCarMeshList.Remove(gameObject);
    }
}
