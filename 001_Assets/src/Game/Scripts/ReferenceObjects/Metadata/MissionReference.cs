/*
 * Serializable mission record tying a mission ID and scene to localized text, a sprite, a lock
 * condition, a preview texture and a quick-race weapon level. Other code reads it through get-only
 * properties. The constructor fills only scene, ID, name and short description, so the remaining
 * fields keep their defaults unless serialization sets them.
 */
using BradaNo.Tools;
using System;
using System.Linq.Expressions;
using UnityEngine;

[Serializable]
public class MissionReference : IUnlockable
{
	/// <summary>
	/// Sentinel for no mission: scene Unknown and mission ID -1.
	/// </summary>
	public static readonly MissionReference Empty = new MissionReference(RRScene.Unknown, -1, default(LocalizedString), default(LocalizedString));

	[SerializeField]
	private int missionID = -1;
	[SerializeField]
	private RRScene scene = RRScene.Unknown;
	[SerializeField]
	private LocalizedString name;
	[SerializeField]
	LocalizedString descriptionShort;
	[SerializeField]
	SpriteReference sprite;
	[Tooltip("Set this to the level of weapons you want for a quick race - 1, 2, or 3.  Set it to 0 to let the players use their defaults.")]
	[SerializeField, Range(0, 3)]
	private int quickRaceWeaponLevel;
	[SerializeField]
	private LockCondition lockCondition;
	[SerializeField]
	private Texture levelPreviewScreen;

	/// <summary>
	/// ItemName and Name both read the same localized name.
	/// </summary>
	public string ItemName { get { return name.Value; } }

	public MissionReference(RRScene scene, int missionID, LocalizedString name, LocalizedString descriptionShort)
	{
		this.scene = scene;
		this.missionID = missionID;
		this.name = name;
		this.descriptionShort = descriptionShort;
	}

	public int MissionID { get { return missionID; } }
	public string Name { get { return name.Value; } }
	public string DescriptionShort { get { return descriptionShort.Value; } }
	public RRScene Scene { get { return scene; } }
	public SpriteReference Sprite { get { return sprite; } }
	public int QuickRaceWaaponLevel { get { return quickRaceWeaponLevel; } }
	public LockCondition LockCondition { get { return lockCondition; } }
	public Texture LevelPreviewScreen { get { return levelPreviewScreen; } }

	/// <summary>
	/// Each of these passes a lambda over its backing field to PDUtility.GetMemberName.
	/// </summary>
	public string NameFieldName { get { return PDUtility.GetMemberName<LocalizedString>(() => name); } }
	public string LockConditionName { get { return PDUtility.GetMemberName<LockCondition>(() => lockCondition); } }
}
