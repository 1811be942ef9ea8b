using System.Collections.Generic;
using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// Manages the pieces created when DestroyMeshOnImpact.DestroyedVisual == DestroyedVisuals.DestroyedMesh.
///
/// In the editor, the associated model must inherit from an instance of Model_Destroyed, which inherits from
/// this class. When the instance is created, it splits the model's mesh into smaller, individual pieces
/// which are stored as children in the Model_Destroyed object.
///
/// Note: When creating the models, always use "Permanent" in Dynamic Mesh Combiner, otherwise only one of
/// each piece will be created, and thus only one may be activated!
/// </summary>
public class DestroyedMesh : MonoBehaviour, IResetable
{
	// The meshes that break down the main visual
	[HideInInspector]
	[SerializeField]
	private List<DestroyedMeshPiece> pieces = new List<DestroyedMeshPiece>();
	
	// The meshes that break down the main visual
	public List<DestroyedMeshPiece> Pieces
	{
		// This returns the live list, so adding or removing entries changes what Activate and
		// Reset touch.
		get { return pieces; }
	}
	
	// Reset - eg return to object pool
	void IResetable.Reset()
	{
		// The pieces are reset after their parent is hidden. FakeDeactivate skips pieces that
		// never activated, so only launched pieces are snapped back.
		gameObject.SetActive( false );
		for (int index = 0; index < pieces.Count; index++)
		{
			pieces[index].FakeDeactivate();
		}
	}
	
	// Activate Removes the main mesh and model and fragments it out
	public void Activate( Vector3 impactorVelocity, Vector3 impactorPosition )
	{
		// Activate the containing GameObject itself
		gameObject.SetActive( true );
		
		// Activate all the pieces
		for( var pieceIndex = 0; pieceIndex < pieces.Count; pieceIndex++ )
		{
			// A piece that is already active ignores Activate, so a second call does not relaunch
			// it.
			DestroyedMeshPiece piece = pieces[pieceIndex];
			
			// Activate the destroyed piece
			piece.Activate( impactorVelocity, impactorPosition );
		}
	}
}
