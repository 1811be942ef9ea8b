/*
 * Builds a time-trial variant in which every player rides a copy of a given bike prefab and
 * running out of time brings enemies instead of failure. After the base time-trial setup succeeds,
 * each player's bike gets the clone's body, rear wheel and fork meshes and its nitro settings. The
 * bike's brake lights and LOD group are removed, and the bike, shield and rider pose are rebuilt.
 * OutOfTime doesn't call the base version, so a timeout raises the scene summoner's alive limit
 * and flashes a warning on each player's HUD, only once.
 */
using UnityEngine;

public class TimeTrialMission_escapeWithAssassin : TimeTrialMission
{
    [Tooltip("This bike will replace the player's bike so we can make it seem like the player stole the assassin's bike")]
    [BradaNo.Tools.Presentation.PDHeaderAttribute("ESCAPE-WITH-ASSASSIN STUFF")]
    public RRBikeAttributes bikeToReplacePlayersBike;

    [Tooltip("We'll add enemies to the summoner master to have them appear when time runs out.")]
    public RRSummonerMaster sceneSummonerMaster;

    /// <summary>
    /// Set on the first OutOfTime call, so later calls return without touching the summoner or HUD
    /// again.
    /// </summary>
    private bool gunmenAddedToSummonerMaster = false;

    #region Overrides
    protected override bool AttemptRRInitializeMission()
    {
        // A failed time-trial setup leaves every bike unchanged.
        if (!base.AttemptRRInitializeMission()) { return false; }

        for (int i = 0; i < RRGameMode.Current.Players.Count; i++)
        {
            var player = RRGameMode.Current.Players[i];
            var bikeAttributes = player.actor.BikeAttributes;
            // Each player gets a separate clone, so the meshes taken from it belong to that
            // player's bike alone.
            var newBikeAttributes = GameObject.Instantiate(bikeToReplacePlayersBike);

            //mesh 1
            GameObject.Destroy(bikeAttributes.BodyMeshForGizmoDrawing.gameObject);
            bikeAttributes.BodyMeshForGizmoDrawing = newBikeAttributes.BodyMeshForGizmoDrawing;
            newBikeAttributes.BodyMeshForGizmoDrawing.transform.SetParent(bikeAttributes.transform);
            newBikeAttributes.BodyMeshForGizmoDrawing.transform.localPosition = Vector3.zero;
            newBikeAttributes.BodyMeshForGizmoDrawing.transform.localRotation = Quaternion.identity;

            //mesh 2
            GameObject.Destroy(bikeAttributes.rearWheelMesh.gameObject);
            bikeAttributes.rearWheelMesh = newBikeAttributes.rearWheelMesh;
            bikeAttributes.rearWheelMesh.transform.SetParent(bikeAttributes.transform);
            bikeAttributes.rearWheelMesh.transform.localRotation = Quaternion.identity;

            //mesh 3
            var forkTransformParent = bikeAttributes.handleBarsAndForksMesh.transform.parent; //save the mesh's transform parent for right before we delete it
            GameObject.Destroy(bikeAttributes.handleBarsAndForksMesh.gameObject);
            bikeAttributes.handleBarsAndForksMesh = newBikeAttributes.handleBarsAndForksMesh;
            bikeAttributes.frontWheelMesh = newBikeAttributes.frontWheelMesh;
            bikeAttributes.handleBarsAndForksMesh.transform.SetParent(forkTransformParent);
            bikeAttributes.handleBarsAndForksMesh.transform.localPosition = Vector3.zero;
            bikeAttributes.handleBarsAndForksMesh.transform.localRotation = Quaternion.identity;

            //Now let's set up our nitro
            bikeAttributes.NitroParticlesPrefab = newBikeAttributes.NitroParticlesPrefab;
            bikeAttributes.NitroLocationLeft.localPosition = newBikeAttributes.NitroLocationLeft.localPosition;
            bikeAttributes.NitroLocationRight.localPosition = newBikeAttributes.NitroLocationRight.localPosition;
            if (bikeAttributes.brakeLightLeft) { GameObject.Destroy(bikeAttributes.brakeLightLeft.gameObject); }
            if (bikeAttributes.brakeLightRight) { GameObject.Destroy(bikeAttributes.brakeLightRight.gameObject); }

            //get rid of the LOD group
            var lodGroup = bikeAttributes.LodGroup;
            if (lodGroup != null)
            {
                var lods = lodGroup.GetLODs();
                // Level 1's first renderer is hidden before the group is destroyed, since a
                // destroyed LODGroup no longer switches it off.
                lods[1].renderers[0].gameObject.SetActive(false);
            }
            GameObject.Destroy(lodGroup);
            GameObject.Destroy(newBikeAttributes.gameObject);

            //update bike based on new attributes
            player.actor.Bike.SetupWheelsAndHandleBarMeshes();
            // Bike setup reads the attribute fields swapped above, so it has to run after all of
            // them.
            player.actor.Bike.SetupNitroFlames();

            //Protect the bike with a powershield
            player.actor.actorStats.powerShieldOnBike = true;
            player.actor.SetupPowershieldedBike();

            // Change the rider pose so it fits the rest of the bike
			bikeAttributes.riderPose = RRBikeAttributes.RiderPose.SportBike;
            player.actor.RiderAnim.SetRiderPose(RRBikeAttributes.RiderPose.SportBike);
        }

        return true;
    }

    protected override void OutOfTime()
    {
        if (gunmenAddedToSummonerMaster) { return; }
        gunmenAddedToSummonerMaster = true;

        //When time runs out, allow more enemies from our scene summoner master
        sceneSummonerMaster.totalMaxSummonableAliveAllowed = 20;

        var players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
        {
            // The shared blinking label gets the localized danger text first, then
            // NewBlinkingPopup shows that same label for 7 seconds.
            players[i].rrHUD.UI_generalMissionBlinkingLabel.text = I2.Loc.ScriptLocalization.HUD.DangerEnemiesIncoming;
            players[i].rrHUD.NewBlinkingPopup(players[i].rrHUD.UI_generalMissionBlinkingLabel, 7.0f, true);
        }

        // Logging against this game object lets the log entry point at the mission in the editor.
        Debug.Log("summoning gunmen!", gameObject);
    }
    #endregion
}
