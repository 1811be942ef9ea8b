using UnityEngine;

namespace BradaNo.Tools
{
	public static class TransformPositionExtensions
	{
		/// <summary>
		/// Moves the transform along its local x axis, keeping its local y and z.
		/// </summary>
		public static void SetLocalX(this Transform trans, float x)
		{
			Vector3 localPosition = trans.localPosition;
			localPosition.x = x;
			trans.localPosition = localPosition;
		}

		/// <summary>
		/// Moves the transform along its local y axis, keeping its local x and z.
		/// </summary>
		public static void SetLocalY(this Transform trans, float y)
		{
			Vector3 localPosition = trans.localPosition;
			localPosition.y = y;
			trans.localPosition = localPosition;
		}
	}
}
