/*
 * Static helpers used across the game. They cover signed angles, time and layer-mask text built in
 * one shared StringBuilder, nearest-bike and nearest-road-node searches, a weighted store item
 * pick, and camera visibility tests by distance and facing. Also included are destroy and
 * instantiate wrappers that work in and out of play mode, and small numeric, audio,
 * network-address and input helpers. A serializable key/value pair and a version number with a
 * matching regex follow the class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using BradaNo.Tools;
using UnityEngine;

public static class RRUtility
{
    /// <summary>
    /// Shared by the formatting helpers. Each clears Length before writing, so nothing carries over
    /// between calls.
    /// </summary>
    private static StringBuilder strBuilder = new StringBuilder(100);

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // The sign comes from the cross product projected onto n. With v1 along x, v2 along z and
        // n along y, the cross product is (0,-1,0), so atan2(-1, 0) gives -90. Results lie in
        // -180..180.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2))* Mathf.Rad2Deg;
    }

    /// <summary>
    /// Output is whole minutes, then whole seconds, then the first decimal digit times 10. For
    /// example, 65.5 seconds gives 1, 5 and 5 times 10, which is "01:05.50".
    /// </summary>
    public static string SecondsToGUIString_Tenths(float timeInSeconds)
    {
        int leftOveSeconds = Mathf.FloorToInt(timeInSeconds / 60);
        int minutes = Mathf.FloorToInt(timeInSeconds % 60);
        int tenths = Mathf.FloorToInt((timeInSeconds * 10) % 10) * 10;

        strBuilder.Length = 0;
        strBuilder.Append(leftOveSeconds.ToString("d2")).Append(":");
        strBuilder.Append(minutes.ToString("d2")).Append(".");
        strBuilder.Append(tenths.ToString("d2"));

        return strBuilder.ToString();
    }

    /// <summary>
    /// Same layout with two decimal digits: 65.5 seconds gives 6550 % 100 = 50, which is
    /// "01:05.50".
    /// </summary>
    public static string SecondsToGUIString_Hundreths(this float timeInSeconds)
    {
        int leftOveSeconds = Mathf.FloorToInt(timeInSeconds / 60);
        int minutes = Mathf.FloorToInt(timeInSeconds % 60);
        int tenths = Mathf.FloorToInt((timeInSeconds * 100) % 100);

        strBuilder.Length = 0;
        strBuilder.Append(leftOveSeconds.ToString("d2")).Append(":");
        strBuilder.Append(minutes.ToString("d2")).Append(".");
        strBuilder.Append(tenths.ToString("d2"));

        return strBuilder.ToString();
    }

    public static string LayerMaskToLayerString(LayerMask mask)
    {
        int layerNumber = 0;
        // Casting to uint makes >>= fill with zeros, so the loop also ends when layer 31 is set.
        // Bit n maps to layer n, and 0b101 lists layers 0 and 2.
        uint layers = (uint)mask.value;
        strBuilder.Length = 0;
        while (layers != 0)
        {
            if (((layers & 1) == 1))
            {
                strBuilder.Append(LayerMask.LayerToName(layerNumber));
                strBuilder.Append(", ");
            }
            ++layerNumber;
            layers >>= 1;
        }
        // Trims the trailing ", " left after the last name. An empty mask returns an empty string.
        if (strBuilder.Length >= 2)
        {
            strBuilder.Length -= 2;
        }
        return strBuilder.ToString();
    }

    /// <summary>
    /// The 1e9 start acts as a cutoff, so an empty list, or bikes at a squared distance of 1e9 or
    /// more, return null with sqrDistance 1e9. Ties keep the earlier bike.
    /// </summary>
    public static RRBike GetNearestBike(List<RRBike> bikeList, Vector3 mainPosition,  out float sqrDistance)
    {
        float closestDistance = 1000000000f;
        RRBike closestBike = null;

        for(int i = 0; i < bikeList.Count; ++i)
        {
            float distanceSqr = (bikeList[i].bikePosition - mainPosition).sqrMagnitude;
            if (closestDistance > distanceSqr)
            {
                closestDistance = distanceSqr;
                closestBike = bikeList[i];
            }
        }

        sqrDistance = closestDistance;

        return closestBike;
    }


    public static StoreItemBase GetStoreItem(List<StoreItemBase> itemList)
    {
        //pick the weapon that is levelSparsity closest to the players current level to place it in the store
        int currentGameLevel = RRGameMode.Current.CurrentLevelIndex;

        float chanceToRandomlyPlaceItem_NormalizationFactor = 0f;
        float chanceToForcePlaceItem_NormalizationFactor = 0f;

        List<float> nonForcedPlaceChances = new List<float>();
        List<float> forcedPlaceChances = new List<float>();

        foreach (StoreItemBase item in itemList)
        {
            // Weight falls by 1 per level of distance from the current level. With 10 levels,
            // quality 3 at level 5 gives 1 + 10 - 2 = 9.
            float value = 1.0f + ( RROverseer.Instance.GameModeData.CampaignNormalData.levelSequence.Length - Math.Abs(item.QualityLevel - currentGameLevel));
            WeaponGroupUpEnhancement enhancement = item as WeaponGroupUpEnhancement;
            if (enhancement != null)
            {
                if (!enhancement.CanPlaceInStoreThisLevel())
                {
                    value = 0;
                    if(item.OverrideDropProbability > 0f)
                    {
                        // The zero keeps this item's slot in the forced list, so the later
                        // insertion by index still lines up.
                        forcedPlaceChances.Add(0f);
                        continue;
                    }
                }
            }

            if (item.OverrideDropProbability > 0f)
            {
                forcedPlaceChances.Add(item.OverrideDropProbability);
                chanceToForcePlaceItem_NormalizationFactor += item.OverrideDropProbability;
            }
            else
            {
                nonForcedPlaceChances.Add(value);
                chanceToRandomlyPlaceItem_NormalizationFactor += value;
            }
        }

        //Can't let the normalization factor get too big; this prevents a 100% chance to forcefully drop an item
        while (chanceToForcePlaceItem_NormalizationFactor > 1)
        {
            for (int i = 0; i < forcedPlaceChances.Count; i++)
            {
                forcedPlaceChances[i] *= .25f;
            }
            chanceToForcePlaceItem_NormalizationFactor *= .25f;
        }

        // Normal weights are divided by their sum and then scaled into the share left after forced
        // chances. With weights 9 and 3 and a forced total of 0.5, they become 0.375 and 0.125.
        for (int i = 0; i < nonForcedPlaceChances.Count; ++i)
        {
            nonForcedPlaceChances[i] = nonForcedPlaceChances[i] / chanceToRandomlyPlaceItem_NormalizationFactor;
            if (chanceToForcePlaceItem_NormalizationFactor > 0)
            {
                nonForcedPlaceChances[i] *= (1 - chanceToForcePlaceItem_NormalizationFactor);
            }
        }

        //Setup forced placed item chances

        if (forcedPlaceChances.Count > 0)
        {
            int forcedChances_Counter = 0;
            for (int itter = 0; itter < itemList.Count; itter++)
            {
                StoreItemBase item = itemList[itter];
                if (item.OverrideDropProbability > 0f)
                {
                    nonForcedPlaceChances.Insert(itter, forcedPlaceChances[forcedChances_Counter]);
                    forcedChances_Counter += 1;
                }
            }
        }

        // Items and weights are passed to RandElement index-aligned.
        return RUL.Rul.RandElement(itemList.ToArray(), nonForcedPlaceChances.ToArray());
    }

    /// <summary>
    /// A point counts as seen when it is closer than the draw distance and in front of a camera,
    /// meaning its local z is above 0. The field of view is not tested. Online, only the local
    /// player's camera is checked, and a server that is not the host, or a missing player or
    /// camera, returns false. Offline, every player's camera is checked, and no game mode returns
    /// true.
    /// </summary>
    public static bool IsPointNotOnCamera_Simple(Vector3 pointToCheck)
    {
        float closestFarClipPlaneSoFar = QualitySettingsManager.CurrentQualityLevel.cameraDrawDistance;

        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (OnlineMultiplayerController.Instance.thisComputerIsServer && OnlineMultiplayerController.Instance.serverComputerIsHost == false)
            {
                return false;
            }
            //Find our player's camera and check it
            if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
            {
                return false;
            }
            if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer == null)
            {
                return false;
            }
            if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera == null)
            {
                return false;
            }

            if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform == null)
            {                
                return false;
            }

            if (Mathf.Abs((OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera
                .transform.position - pointToCheck).sqrMagnitude) <
                Mathf.Pow(closestFarClipPlaneSoFar, 2))
            {
                if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform
                    .InverseTransformPoint(pointToCheck).z > 0f)
                {
                    return false;
                }
            }
        }
        else
        {
            if (RRGameMode.Current == null)
            {
                return true;
            }
            var players = RRGameMode.Current.Players;

            for (int i = 0; i < players.Count; ++i)
            {
                RRPlayer player = players[i];
                if (player.rrCamera != null)
                {
                    if (Mathf.Abs((player.rrCamera.transform.position - pointToCheck).sqrMagnitude) <
                        Mathf.Pow(closestFarClipPlaneSoFar, 2))
                    {
                        if (player.rrCamera.transform.InverseTransformPoint(pointToCheck).z > 0f)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true; //if we make it through all the players cameras, then we know that the pointToCheck was not on any of the player's cameras

    }

    /// <summary>
    /// Same test against one camera, using the far clip plane of the Camera on that transform.
    /// </summary>
    public static bool IsPointNotOnCamera_Simple(Vector3 pointToCheck, Transform cameraTransformToCheck)
    {
        float cameraClipFar = cameraTransformToCheck.GetComponent<Camera>().farClipPlane;

        if ((cameraTransformToCheck.position - pointToCheck).sqrMagnitude <
            Mathf.Pow(cameraClipFar, 2)) //if the dist from camera to point is closer than the camera far clip field (it's faster to compare squared distances)
        {
            if (cameraTransformToCheck.InverseTransformPoint(pointToCheck).z > 0f) // if in front of camera and close to the camera then it's on the camera
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Uses the smaller of the draw distance and maxDistanceFromCameraToCheck. Online, only the
    /// local player is checked, and a missing player returns false.
    /// </summary>
    public static bool IsPointNotOnCamera_Simple(Vector3 pointToCheck, float maxDistanceFromCameraToCheck)
    {
        float closestFarClipPlaneSoFar;
        if (QualitySettingsManager.CurrentQualityLevel.cameraDrawDistance < maxDistanceFromCameraToCheck)
        {
            closestFarClipPlaneSoFar = QualitySettingsManager.CurrentQualityLevel.cameraDrawDistance;
        }
        else
        {
            closestFarClipPlaneSoFar = maxDistanceFromCameraToCheck;
        }

        ReadOnlyCollection<RRPlayer> players;
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer == null)
            {
                return false;
            }
            List<RRPlayer> pulsma = new List<RRPlayer>(1);
            pulsma.Add(OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer);
            players = pulsma.AsReadOnly();
        }
        else
        {
            players = RRGameMode.Current.Players;
        }

        for (int i = 0; i < players.Count; ++i)
        {
            RRPlayer player = players[i];
            if (player.rrCamera != null)
            {
                if (Mathf.Abs((player.rrCamera.transform.position - pointToCheck).sqrMagnitude) <
                    Mathf.Pow(closestFarClipPlaneSoFar, 2))
                {
                    if (player.rrCamera.transform.InverseTransformPoint(pointToCheck).z > 0f)
                    {
                        return false;
                    }
                }
            }
        }

        return true; //if we make it through all the players cameras, then we know that the pointToCheck was not on any of the player's cameras
    }


    public static void DrawPoint(Vector3 pointLocation)
    {
        
    }

    public static void DrawPoint(Vector3 pointLocation, Color pointColor)
    {
        
    }

    public static void DrawPoint(Vector3 pointLocation, Color pointColor, float pointSize)
    {
       
    }

    public static bool IsSelectedInEditorHeirarchy(Transform transformToCheck)
    {
        return false;
    }

    public static void DrawPoint(Vector3 pointLocation, float pointSize, Color pointColor, float duration)
    {
        
    }

    /// <summary>
    /// Counts right shifts until the value reaches zero. For 12, the shifts give 6, 3, 1 and then
    /// 0, so the result is 3. Zero, one and negative values return 0.
    /// </summary>
    public static int GetHighestSetBit(int value)
    {
        int highestSetBit = 0;

        while ((value = value >> 1) > 0 )
        {
            highestSetBit++;

        }

        return highestSetBit;
    }

    /// <summary>
    /// Starts at a random index and wraps around: with 4 sources starting at 2, it checks 2, 3, 0
    /// and 1. Returns null when every source is playing.
    /// </summary>
    public static AudioSource ChooseRandomAudioSource(AudioSource[] audioSources)
    {
        if(audioSources == null || audioSources.Length == 0)
        {
            return null;
        }

        int startingIndex = UnityEngine.Random.Range(0, audioSources.Length);

        //go through the whole array and find an audioSource that isn't playing
        for (int i = 0; i < audioSources.Length; ++i)
        {
            int index = (startingIndex + i) % audioSources.Length;
            if (!audioSources[index].isPlaying)
            {
                return audioSources[index];
            }
        }

        return null;
    }

    /// <summary>
    /// The bound is inclusive.
    /// </summary>
    public static bool ValuesCloseTogether(float value1, float value2, float howCloseToegetherTheyShouldBe)
    {
        return (Mathf.Abs(value1 - value2) <= howCloseToegetherTheyShouldBe);
    }

    /// <summary>
    /// Zero and values already negative are left unchanged. MakePositive mirrors this.
    /// </summary>
    public static void MakeNegative(ref float valueToMakeNegative)
    {
        if (valueToMakeNegative > 0)
        {
            valueToMakeNegative = valueToMakeNegative * -1;
        }
    }
    public static void MakePositive(ref float valueToMakePositive)
    {
        if (valueToMakePositive < 0)
        {
            valueToMakePositive = valueToMakePositive * -1;
        }
    }

    public static void ErrorPause()
    {
    }

    //Takes the start index of the road nodes array to start at and the last index to compare i.e. 1-5 would not check index 6.
    public static int FindClosestRoadNode(Vector3 position, RoadNode[] roadNodes, int startIndex, int endIndex)
    {
        int indexofClosestNode = -1;
        float closestNodeDistance = float.MaxValue;
        for(int i = startIndex; i <= endIndex; i++)
        {
            float distance = (roadNodes[i].position - position).sqrMagnitude;
            if(distance < closestNodeDistance)
            {
                indexofClosestNode = i;
                closestNodeDistance = distance;
            }
        }

        return indexofClosestNode;
    }

    /// <summary>
    /// With delay, the object is destroyed one frame later in play mode, and nothing happens
    /// outside play mode. Without delay, it uses DestroyImmediate outside play mode, where Destroy
    /// is not allowed.
    /// </summary>
    public static void UnifiedDestroy(UnityEngine.Object uObject, bool delay = false)
    {
        if (delay)
        {
            if (Application.isPlaying)
            {
                MonoBehaviourProxy.ExecuteAfterFrames(1, () => { UnityEngine.Object.Destroy(uObject); });    
            }
            return;
        }

        if (Application.isPlaying)
        {
            UnityEngine.Object.Destroy(uObject);
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(uObject);
        }
    }

    /// <summary>
    /// Assigning parent keeps the copy's world pose. Copying localScale under the same parent then
    /// makes the copy match the original. Without keepParent, the copy sits at the scene root.
    /// </summary>
    public static GameObject Instantiate(GameObject gObj, bool keepParent = true)
    {
        Transform gObjTransform = gObj.transform;
        GameObject component = UnityEngine.Object.Instantiate(gObj,gObjTransform .position, gObjTransform.rotation) as GameObject;
        if (keepParent)
        {
            component.transform.parent = gObj.transform.parent;
            component.transform.localScale = gObj.transform.localScale;
        }

        return component;
    }

    public static T Instantiate<T>(T component, bool keepParent = true) where T : Component
    {
        Transform gObjTransform = component.transform;
        T copyOfComponent = UnityEngine.Object.Instantiate(component, gObjTransform.position, gObjTransform.rotation) as T;

        if (keepParent)
        {
            copyOfComponent.transform.parent = component.transform.parent;
            copyOfComponent.transform.localScale = component.transform.localScale;
        }

        return copyOfComponent;
    }

    public static T Instantiate<T>(T component, Vector3 position, Quaternion rotation, bool keepParent = true) where T : Component
    {
        T copyOfComponent = UnityEngine.Object.Instantiate(component, position, rotation) as T;

        if (keepParent)
        {
            copyOfComponent.transform.parent = component.transform.parent;
            copyOfComponent.transform.localScale = component.transform.localScale;
        }

        return copyOfComponent;
    }

    public static string LongToIP(long longIP)
    {
        string info = String.Empty;
        for (int i = 0; i < 4; i++)
        {
            int num = (int)(longIP / Math.Pow(256, (3 - i)));
            longIP = longIP - (long)(num * Math.Pow(256, (3 - i)));
            if (i == 0)
            {
                info = num.ToString();
            }
            else
            {
                info = info + "." + num.ToString();
            }
        }
        return info;
    }

    /// <summary>
    /// Uses real time, so the wait still ends while Time.timeScale is 0.
    /// </summary>
    public static System.Collections.IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Empty names in the joystick list are not counted.
    /// </summary>
    public static int NumberOfJoysticks()
    {
        string[] joystickNames = Input.GetJoystickNames();
        if (joystickNames == null || joystickNames.Length == 0)
        {
            return 0;
        }
        int validJoysticks = 0;
        foreach (string joystick in joystickNames)
        {
            if (!String.IsNullOrEmpty(joystick))
            {
                validJoysticks++;
            }
        }
        return validJoysticks;
    }
}



/// <summary>
/// Public fields make it serializable. The parameterless constructor leaves both fields at their
/// defaults.
/// </summary>
[Serializable]
public class SerialiazableKeyValuePair<TKey,TValue>
{
    public SerialiazableKeyValuePair()
    {
    }

    public SerialiazableKeyValuePair(TKey key, TValue value)
    {
        this.key = key;
        this.value = value;
    }

    public TKey key;
    public TValue value;
}

[Serializable]
public class VersionNumber
{
    /// <summary>
    /// ToString and Regex both build from this one format, so ToString output always matches Regex,
    /// trailing spaces included.
    /// </summary>
    private const string stringFormat = "RoadRedemptionGameVersion: {0}.{1}.{2}.{3}                                    ";

    public VersionNumber(uint major, uint minor, uint revision, uint timestamp)
    {
        this.major = major;
        this.minor = minor;
        this.revision = revision;
        this.timestamp = timestamp;
    }

    [SerializeField]
    private uint major;

    [SerializeField]
    private uint minor;

    [SerializeField]
    private uint revision;

    [SerializeField]
    private uint timestamp;

    /// <summary>
    /// Each placeholder becomes a lazy digit run and dots become literal. The pattern is anchored
    /// only at the start, so text after the spaces still matches.
    /// </summary>
    public static readonly System.Text.RegularExpressions.Regex Regex =
        new System.Text.RegularExpressions.Regex((
            string.Format("^" + stringFormat, @"\d+?",
                @"\d+?",
                @"\d+?",
                @"\d+?").Replace(".",
                "\\.")));

    public uint Major
    {
        get { return major; }
    }

    public uint Minor
    {
        get { return minor; }
    }

    public uint Revision
    {
        get { return revision; }
    }

    public uint Timestamp
    {
        get { return timestamp; }
    }

    public override string ToString()
    {
        return string.Format(stringFormat, Major, Minor, Revision, Timestamp);
    }
}
