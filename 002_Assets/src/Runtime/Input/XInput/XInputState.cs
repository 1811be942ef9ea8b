/*
 * Holds the last two GamePad snapshots for one player index. Update moves current into previous
 * and reads a new state at most once per Unity frame, so every reader sharing the object sees the
 * same pair.
 */
using UnityEngine;
using XInputDotNetPure;

namespace BradaNo.Tools.Input.XInput
{
	class XInputState
	{
		public readonly PlayerIndex playerIndex;
		public GamePadState previous;
		public GamePadState current;

		/// <summary>
		/// Starts at -1 so that the first Update always reads.
		/// </summary>
		public int lastUpdateFrame = -1;

		public XInputState(PlayerIndex playerIndex)
		{
			this.playerIndex = playerIndex;
		}

		public void Update()
		{
			if (Time.frameCount > lastUpdateFrame)
			{
				lastUpdateFrame = Time.frameCount;
				previous = current;
				current = GamePad.GetState(playerIndex, GamePadDeadZone.None);
			}
		}
	}
}
