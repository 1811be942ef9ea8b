using UnityEngine;

// MecanimAttack
public abstract class MecanimAttack : StateMachineBehaviour
{
	// SideOfBody Specifies whether this mecanim state is for left hip, or right hip
	public enum SideOfBody
	{
		LEFT,
		RIGHT
	}
	
	/// <summary>
	/// This is serialized on each state, so every state carries its own side.
	/// </summary>
	[SerializeField]
	[Tooltip( "Which side of the body does this mecanim state represent?" )]
	protected SideOfBody sideOfBody;
	
	protected RRActor associatedActor;
}
