/*
 * Supplies garage choices for single-player and multiplayer: bike and rider layers, selectable
 * bikes and riders, team bike lists, rider pairs per team, online weapons and stat caps. OnEnable
 * replaces each missing serialized list with an empty one and exposes it through a read-only view,
 * so the list properties are never null afterwards. ReconcileBikeList then points SelectableBikes
 * at a rebuilt list that also holds the backer bikes when SteamManager reports that DLC as owned.
 * OnEnable points SelectableBikes back at the base list, so reconciliation has to run again after
 * each enable.
 */
using UnityEngine;
using System;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using CodeStage.AntiCheat.Common;
using BradaNo.Tools.Presentation;
using System.Collections.Generic;
using System.Collections.ObjectModel;


public class GarageDataContainer : ScriptableObject
{
    [SerializeField, LayerField]
    private int bikeLayer;
    public int BikeLayer { get { return bikeLayer; } }

    [LayerField, SerializeField]
    private int riderLayer;
    public int RiderLayer { get { return riderLayer; } }

    [SerializeField, Tooltip("Bikes that will be available for players to select")]
    private List<GarageBike> selectableBikes;
    public ReadOnlyCollection<GarageBike> SelectableBikes { get; private set; }

    //! Holds list of bikes after being reconciled
    private List<GarageBike> finalBikeList;

    [SerializeField, Tooltip("Bike that is exclusive to backers.  Will not show in normal lists.")]
    private List<GarageBike> backerBikes;

    [Tooltip("Riders (with optional helmets) that will be available for players to select")]
    [SerializeField]
    private List<GarageRider> selectableRiders;
    public ReadOnlyCollection<GarageRider> SelectableRiders { get; private set; }

    [SerializeField, Tooltip("Bikes that will be available for players to select in multiplayer")]
    private List<OnlineBike> multiplayerBikes;
    public ReadOnlyCollection<OnlineBike> MultiplayerBikes { get; private set; }

    [SerializeField]
    private List<OnlineBike> multiplayerBikesRed;
    public ReadOnlyCollection<OnlineBike> MultiplayerBikesRed { get; private set; }

    [SerializeField]
    private List<OnlineBike> multiplayerBikesBlue;
    public ReadOnlyCollection<OnlineBike> MultiplayerBikesBlue { get; private set; }

    [System.Serializable]
    public class OnlineRiderAllTeams
    {
	    public OnlineRider RedRider;
	    public OnlineRider BlueRider;
    }
    [SerializeField, Tooltip("Riders that will be available for players to select in multiplayer")]
    private List<OnlineRiderAllTeams> multiplayerRiders;
    public ReadOnlyCollection<OnlineRiderAllTeams> MultiplayerRiders { get; private set; }

    [SerializeField, Tooltip("Weapons that will be available for players to choose in multiplayer")]
    private List<OnlineWeapon> multiplayerWeapons;
    public ReadOnlyCollection<OnlineWeapon> MultiplayerWeapons { get; private set; }

    /// <summary>
    /// Plain public stat caps for multiplayer weapons, set on the asset; this class applies no
    /// clamping with them.
    /// </summary>
    public int MaxMeleeDamage;
    public int MaxGunDamage;
    public int MaxAmmo;
    public float MaxRange;
    public float MaxFireRate;

	public OnlineWeapon GetOnlineWeaponFromBase(WeaponBase weapBase)
	{
		// Returns the first online weapon whose WeaponPrefab equals the given base, or null when
		// none match. Relies on OnEnable having set MultiplayerWeapons.
		return MultiplayerWeapons.FirstOrDefault(w => weapBase == w.WeaponPrefab);
	}

	void OnEnable()
	{
		//! Readonly fields
		if (selectableBikes == null)
		{
			selectableBikes = new List<GarageBike>();
		}
		// AsReadOnly gives a view over the list, not a copy, so later changes to the serialized
		// list show through the property.
		SelectableBikes = selectableBikes.AsReadOnly();

		if (backerBikes == null)
		{
			backerBikes = new List<GarageBike>();
		}

		finalBikeList = new List<GarageBike>();
		
		if (selectableRiders == null)
		{
			selectableRiders = new List<GarageRider>();
		}
		SelectableRiders = selectableRiders.AsReadOnly();

		if (multiplayerRiders == null)
		{
			multiplayerRiders = new List<OnlineRiderAllTeams>();
		}
		MultiplayerRiders = multiplayerRiders.AsReadOnly();

		if (multiplayerBikes == null)
		{
			multiplayerBikes = new List<OnlineBike>();
		}
		MultiplayerBikes = multiplayerBikes.AsReadOnly();

		if (multiplayerBikesRed == null)
		{
			multiplayerBikesRed = new List<OnlineBike>();
		}
		MultiplayerBikesRed = multiplayerBikesRed.AsReadOnly();

		if (multiplayerBikesBlue == null)
		{
			multiplayerBikesBlue = new List<OnlineBike>();
		}
		MultiplayerBikesBlue = multiplayerBikesBlue.AsReadOnly();

		if (multiplayerWeapons == null)
		{
			multiplayerWeapons = new List<OnlineWeapon>();
		}
		MultiplayerWeapons = multiplayerWeapons.AsReadOnly();
	}

    public void ReconcileBikeList()
    {
        // Clearing first keeps repeated calls from stacking duplicates. For example, 5 selectable
        // and 2 backer bikes give 7 entries for an owner and 5 otherwise, on every call.
        finalBikeList.Clear();
        finalBikeList.AddRange(selectableBikes);
        if (SteamManager.DoesUserOwnDLC(SteamManager.DLCs.Kickstarter))
        {
            finalBikeList.AddRange(backerBikes);
        }
        // From here SelectableBikes views finalBikeList instead of selectableBikes, until the next
        // OnEnable resets it.
        SelectableBikes = finalBikeList.AsReadOnly();
    }

    /// <summary>
    /// Unity calls this in the editor when the asset is loaded or edited, so empty prefab slots are
    /// reported as soon as they appear.
    /// </summary>
    private void OnValidate()
    {
        // ! Warn designers that they've left null references in the bike/rider lists
        var brokenBikesAndRiderLists = 0f;
        // Each bike without a BikePrefab and each rider without a RiderPrefab adds one. For
        // example, one empty bike slot and two empty rider slots total 3, which triggers the error
        // below.
        brokenBikesAndRiderLists += selectableBikes.Count(b => b.BikePrefab == null);
        brokenBikesAndRiderLists += selectableRiders.Count(r => r.RiderPrefab == null);

        if (brokenBikesAndRiderLists > 0)
        {
            string errorString = "Found null bikes or riders in {0}. Check for missing references and remove null entries. Something might have been unintentionally broken and the garage will not work until it is addressed.";
            // The asset's name fills the {0} slot so the message identifies which container is
            // broken.
            PDLogger.LogError(this, string.Format(errorString, name));
            RRUtility.ErrorPause();
        }
    }
}
