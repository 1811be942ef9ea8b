/*
 * Lays out normalized camera viewport rects for splitscreen players across one or more logical
 * displays, and tracks the screen size. The static constructor hooks a lambda onto
 * MonoBehaviourProxy.onUpdate that polls Screen.width and Screen.height. On any change,
 * ScreenResizeHandler broadcasts RefreshAnchors, resets the display counts to 1 by 1 and raises
 * DisplayConfigurationChanged. CalculatePlayerViewports reads those counts and either packs
 * several players into each display using a fixed layout table or gives each player a run of
 * displays. CalculateGUIOffset derives a GUI camera offset from the same counts.
 */
using System;
using System.Collections.Generic;
using BradaNo.Tools;
using UnityEngine;

public static class DisplayUtility
{

    /// <summary>
    /// Indexed by the number of players on one display minus 1, so it covers 1 to 4 players. Rects
    /// are normalized x, y, width, height, with y measured from the bottom: one full screen, top
    /// and bottom halves, a top half over two bottom quarters, or four quadrants.
    /// </summary>
    private static Rect[][] singleDisplayViewportRects = new Rect[][]
    {
        new Rect[] { new Rect(0, 0, 1, 1) },
		new Rect[] { new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 1, 0.5f) },
		new Rect[] { new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f) },
		new Rect[] { new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f) }
    };

    /// <summary>
    /// Called when the display configuration changes. An example of this would be when the screen resizes.
    /// </summary>
    public static event Action DisplayConfigurationChanged;

    static int lastScreenWidth;
    static int lastScreenHeight;

    /// <summary>
    /// Runs once before first use, so the initial ScreenResizeHandler call sets the display counts
    /// before any viewport or offset is computed; the polling lambda is never removed.
    /// </summary>
    static DisplayUtility()
    {
        AllowEvenDisplayCountSpanning = false;

        MonoBehaviourProxy.onUpdate += () =>
        {
            int newWidth = Screen.width;
            int newHeight = Screen.height;

            if (newWidth != lastScreenWidth || newHeight != lastScreenHeight)
            {
                lastScreenWidth = newWidth;
                lastScreenHeight = newHeight;

                ScreenResizeHandler();
            }
        };

        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        ScreenResizeHandler();
    }


    /// <summary>
    /// Called when the screen resizes.
    /// </summary>
    private static void ScreenResizeHandler()
    {
        UIRoot.Broadcast("RefreshAnchors");
        DisplayCountHorizontal = 1;
        DisplayCountVertical = 1;
        // Raised last, after the counts are reset, so handlers read the new values.
        if (DisplayConfigurationChanged != null)
            DisplayConfigurationChanged();
    }

    /// <summary>
    /// The screen's horizontal logical display count.
    /// </summary>
    public static int DisplayCountHorizontal { get; private set; }

    /// <summary>
    /// The screen's vertical logical display count.
    /// </summary>
    public static int DisplayCountVertical { get; private set; }

    /// <summary>
    /// Whether we should always have the screen broken up into logical displays to allow us to personalize
    /// the splitscreen experience.
    /// </summary>
    public static bool AllowEvenDisplayCountSpanning { get; private set; }
    
    public static Rect[] CalculatePlayerViewports(int numPlayers)
    {
        int displayCount = DisplayCountHorizontal * DisplayCountVertical;
        // Every logical display becomes a full-height vertical strip of equal width, using the
        // product of both counts: with 2 displays, they span x 0 to 0.5 and 0.5 to 1.
        float displayWidth = 1f / displayCount;
        List<Rect> monitorRects = new List<Rect>(displayCount);

        for (int i = 0; i < displayCount; i++)
        {
            Rect displayRect = new Rect();
            displayRect.xMin = i * displayWidth;
            displayRect.xMax = (i + 1) * displayWidth;
            displayRect.yMin = 0;
            displayRect.yMax = 1;

            monitorRects.Add(displayRect);
        }

        Rect[] playerRects = new Rect[numPlayers];

        if (numPlayers >= displayCount)
        {
            // Players are split as evenly as possible, and because the loop runs from the last
            // display, the extras land on the higher displays: 5 players on 2 displays gives
            // display 1 players 2 to 4, and display 0 players 0 and 1.
            int avgPlayersPerDisplay = numPlayers / displayCount;
            int displaysWithAdditionalPlayer = numPlayers % displayCount;
            int index = numPlayers - 1;
            for (int i = displayCount - 1; i >= 0; i--)
            {
                int playersThisDisplay = avgPlayersPerDisplay;

                if (displaysWithAdditionalPlayer > 0)
                {
                    playersThisDisplay++;
                    displaysWithAdditionalPlayer--;
                }

                Rect[] map = singleDisplayViewportRects[playersThisDisplay - 1];

                // Filling backwards keeps each display's players in table order: with 3 players on
                // one display, player 0 takes the top half, and players 1 and 2 take the
                // bottom-left and bottom-right quarters.
                for (int j = playersThisDisplay - 1; j >= 0; j--)
                {
                    Rect playerViewport = CalculateSubRect(monitorRects[i], map[j]);
                    playerRects[index] = playerViewport;
                    index--;
                }
            }
        }
        else
        {
            // With fewer players than displays, each player gets the average run of displays, and
            // the first few players get one extra.
            int avgDisplaysPerPlayer = displayCount / numPlayers;
            int playersWithAdditionalDisplay = displayCount % numPlayers;

            int displayIndex = 0;
            for (int i = 0; i < numPlayers; i++)
            {
                int displaysThisPlayer = avgDisplaysPerPlayer;

                if (playersWithAdditionalDisplay > 0)
                {
                    displaysThisPlayer++;
                    playersWithAdditionalDisplay--;
                }

                // Unless even spanning is allowed, an even count drops by one and that display
                // passes to later players: 2 players on 4 displays gives player 0 one display and
                // player 1 three.
                if (!AllowEvenDisplayCountSpanning && displaysThisPlayer % 2 == 0)
                {
                    displaysThisPlayer--;
                    playersWithAdditionalDisplay++;
                }

                Rect combinedDisplayRect = monitorRects[displayIndex];

                for (int j = 1; j < displaysThisPlayer; j++)
                {
                    displayIndex++;
                    combinedDisplayRect = CombineRects(combinedDisplayRect, monitorRects[displayIndex]);
                }

                playerRects[i] = combinedDisplayRect;
            }
        }

        return playerRects;
    }

    /// <summary>
    /// Given an absolute source rect and a relative sub rect, return an absolute sub rect.
    /// For example, if the source rect were [0.5, 0.5, 0.5, 0.5] (relative), and the sub rect
    /// were [0.1, 0.2, 0.3, 0.4]
    /// </summary>
    /// <param name="sourceRect"></param>
    /// <param name="relativeSubRect"></param>
    /// <returns></returns>
    private static Rect CalculateSubRect(Rect sourceRect, Rect relativeSubRect)
    {
        // To finish the summary's example, the result is x 0.55 to 0.7 and y 0.6 to 0.8, a 0.15 by
        // 0.2 rect.
        Rect subRect = sourceRect;

        subRect.xMin = sourceRect.xMin + relativeSubRect.xMin * sourceRect.width;
        subRect.xMax = sourceRect.xMin + relativeSubRect.xMax * sourceRect.width;
        subRect.yMin = sourceRect.yMin + relativeSubRect.yMin * sourceRect.height;
        subRect.yMax = sourceRect.yMin + relativeSubRect.yMax * sourceRect.height;

        return subRect;
    }

    /// <summary>
    /// Combine two rects into the smallest one rect that covers the area of both rects.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static Rect CombineRects(Rect a, Rect b)
    {
        return new Rect()
        {
            xMin = Mathf.Min(a.xMin, b.xMin),
            xMax = Mathf.Max(a.xMax, b.xMax),
            yMin = Mathf.Min(a.yMin, b.yMin),
            yMax = Mathf.Max(a.yMax, b.yMax)
        };
    }

    public static Vector3 CalculateGUIOffset()
    {
        const int defaultGUICameraResolution = 1080; // everything is scaled to a resolution of (1920x)1080p

        Vector3 offset = Vector3.zero;

        // Screen sizes are divided as integers before becoming floats, so any remainder pixels are
        // dropped.
        float dispWidth = Screen.width / DisplayCountHorizontal;
        float dispHeight = Screen.height / DisplayCountVertical;
        // The aspect feeds the x shift below: with an even horizontal count, x moves left by half
        // the width of a 1080-high display, which is -960 at 16:9.
        float dispAspect = dispWidth / dispHeight;

        // Primary display relative offset
        if (DisplayCountHorizontal % 2 == 0)
            offset.x = Mathf.Round(-0.5f * defaultGUICameraResolution * dispAspect);

        if (DisplayCountVertical % 2 == 0)
            offset.y = Mathf.Round(0.5f * defaultGUICameraResolution);

        // Nearclip adjust
        float halfRes = 0.5f * defaultGUICameraResolution;
        // PI/360 times the field of view in degrees is half that angle in radians. At 60 degrees,
        // z is floor(540 / tan 30°) = 935, the distance at which 1080 units fill the view, and the
        // final adjustment lowers it to 934.
        float halfFov = (Mathf.PI / 360.0f) * GUIManager.GUICamera.Camera.fieldOfView;
        offset.z = Mathf.FloorToInt(halfRes / Mathf.Tan(halfFov));

        offset += new Vector3(-0.5f, 0.5f, -1.0f);

        return offset;
    }

}
