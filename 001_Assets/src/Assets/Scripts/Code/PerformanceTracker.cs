using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class PerformanceTracker : Manager<PerformanceTracker>
{
	// A big picture view of how the FPS tracking works:
	// FPS is calculated using a time-based methodology; i.e. how many seconds have passed since the start of the frame?
	// This gives us the average-over-the-last-second FPS with a fair amount of accuracy, but the FPS can go drastically high/low at any ponit.
	// Therefore, the average FPS is calculated using 30-frame sliding window, in an O(1) time complexity.
	// The average FPS is put up on the screen every 0.125s (8 times a second).
	const int NumAveragedFrames = 30;

	// An array of times. Each entry denotes the time at which a given frame BEGAN. The sot of a circular buffer; the frame index wraps back to the beginning.
	static readonly float[] frameTimeCircleBuffer = new float[NumAveragedFrames + 1];
	// The index that denotes the given frame.
	static int frameIndex;
	// The FPS, as an average of the last X frames.
	public static float AverageFramerate { get; private set; }
	// The display string is updated once every so often to ensure it's readable.
	const float framerateUpdateFrequency = 8;
	/// <summary>
	/// 1 / 8 = 0.125 seconds between display string updates.
	/// </summary>
	const float frameRateUpdateDelay = 1.0f / framerateUpdateFrequency;
	/// <summary>
	/// Static like the buffer, so every instance shares one timing state.
	/// </summary>
	static float timeOfNextFramerateUpdate;
	public static string AverageFramerateDisplayString { get; private set; }

	protected override bool Awake()
	{
		if (!base.Awake())
			return false;

		// The on-screen readout is registered only in the editor and debug builds.
		if (RRDebug.IsEditorOrDebugBuild)
			RRDebug.GUI.RegisterOnGUI(DrawGUI, "Performance");

		return true;
	}

	/// <summary>
	/// With 31 slots, the entry at nextFrameIndex is the start time from 30 updates ago, giving 30
	/// whole intervals. If those took 0.5 s, 30 / 0.5 = 60 FPS. Until the buffer fills, that entry
	/// is still 0, so the average is taken over all time since startup.
	/// </summary>
	void Update()
	{
		// Store the current frame time in the array.
		frameTimeCircleBuffer[frameIndex] = Time.realtimeSinceStartup;
		// Increment the frame count for the NEXT frame. The array is NumAveragedFrames + 1 large, so this is guaranteed to be a valid array index.
		int nextFrameIndex = (frameIndex + 1) % (NumAveragedFrames + 1);
		// This is the critical part. Note that frameTimeCircleBuffer[frameIndex] always refers to the start time of the CURRENT frame.
		AverageFramerate = NumAveragedFrames / (frameTimeCircleBuffer[frameIndex] - frameTimeCircleBuffer[nextFrameIndex]);
		// Wraps 30 back to 0, so the buffer is reused and nothing is allocated per frame.
		frameIndex = nextFrameIndex;

		// Once every so often, update the GUI text to display the new average FPS.
		// Only update the display text once in a while.
		if (Time.realtimeSinceStartup > timeOfNextFramerateUpdate)
		{
			// If this frame has shot past/exceeded the time at which we're supposed to update the Label GUI, find the earliest "tick" that comes after this frame.
			// This ensures that we update with as much freshness as possible without frame-spikes causing too frequent/infrequent updates.
			while (timeOfNextFramerateUpdate <= Time.realtimeSinceStartup)
				timeOfNextFramerateUpdate += frameRateUpdateDelay; // Make the next update delay from the producing this frame's GUI update, not from the "true" delay stamp.
			// Steps forward in 0.125 s ticks until past now. At 10.03 s with the next tick at
			// 10.0, it becomes 10.125. A long stall therefore gives one update, not a burst of
			// catch-up updates.
			AverageFramerateDisplayString = AverageFramerate.ToString("N1");
		}
	}

	static void DrawGUI()
	{
		GUILayout.Label("FPS: " + AverageFramerateDisplayString);
	}
}
