using UnityEngine;

namespace BradaNo.Tools {
	public static class ResolutionExtensions {

		/// <summary>
		/// A readable form of the resolution, e.g. "1920 x 1080 @ 60Hz".
		/// </summary>
		public static string ToStringDescription(this Resolution resolution) {
			return string.Format("{0} x {1} @ {2}Hz", resolution.width, resolution.height, resolution.refreshRate);
		}

		/// <summary>
		/// True if both resolutions have the same size and refresh rate.
		/// </summary>
		public static bool IsEquivalent(this Resolution resolution, Resolution other) {
			return resolution.width == other.width && resolution.height == other.height && resolution.refreshRate == other.refreshRate;
		}

		/// <summary>
		/// The resolution supported by the screen that is closest in size to this one, then closest in refresh rate.
		/// Returns this resolution if the screen reports none.
		/// </summary>
		public static Resolution FindBestSupportedResolution(this Resolution resolution) {
			Resolution[] supported = Screen.resolutions;
			if (supported == null || supported.Length == 0) {
				return resolution;
			}

			Resolution best = supported[0];
			long bestSizeDifference = long.MaxValue;
			int bestRefreshDifference = int.MaxValue;
			for (int i = 0; i < supported.Length; i++) {
				long widthDifference = supported[i].width - resolution.width;
				long heightDifference = supported[i].height - resolution.height;
				long sizeDifference = widthDifference * widthDifference + heightDifference * heightDifference;
				int refreshDifference = Mathf.Abs(supported[i].refreshRate - resolution.refreshRate);
				if (sizeDifference < bestSizeDifference || (sizeDifference == bestSizeDifference && refreshDifference < bestRefreshDifference)) {
					best = supported[i];
					bestSizeDifference = sizeDifference;
					bestRefreshDifference = refreshDifference;
				}
			}
			return best;
		}
	}
}
