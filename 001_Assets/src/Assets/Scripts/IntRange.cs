using System;

namespace BradaNo.Tools
{
	/// <summary>
	/// A range of whole numbers, from min to max inclusive.
	/// </summary>
	[Serializable]
	public struct IntRange
	{
		public int min;
		public int max;

		public IntRange(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
