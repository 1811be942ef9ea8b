/*
 * Serializable pairing of a scene with the mission group the level draws from. Empty, with an
 * Unknown scene and the NULL group, stands for no level. The two FieldName properties each hand
 * PDUtility.GetMemberName a lambda over their backing field.
 */
using BradaNo.Tools;
using System;
using System.Linq.Expressions;
using UnityEngine;

[Serializable]
public class RRLevel
{
	public static readonly RRLevel Empty = new RRLevel(RRScene.Unknown, RRMission.Group.NULL);

	[Tooltip("The scene where our level will take place.")]
	[SerializeField]
	private RRScene scene = RRScene.Unknown;
	[Tooltip("The mission group that this level will choose from. Each scene has multiple mission groups, corresponding to different sections of the scene.")]
	[SerializeField]
	private RRMission.Group missionGroup;

	public RRLevel(RRScene scene, RRMission.Group missionGroup)
	{
		this.scene = scene;
		this.missionGroup = missionGroup;
	}

	public RRScene Scene { get { return scene; } }
	public RRMission.Group MissionGroup { get { return missionGroup; } }

	public string SceneFieldName { get { return PDUtility.GetMemberName<RRScene>(() => scene); } }
	public string GroupFieldName { get { return PDUtility.GetMemberName<RRMission.Group>(() => missionGroup); } }
}
