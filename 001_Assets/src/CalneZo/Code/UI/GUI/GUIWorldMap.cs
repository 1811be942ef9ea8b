/*
 * Draws campaign progress on a world map from whatever RRGameMode.Current holds when
 * RefreshDisplay is called. It shows the plus map art for Campaign_Plus and the regular map for
 * any other type. Every dot before the current level gets the completed colour and is forced to
 * its shown state, the current dot gets its own colour and animation, and the dots after it are
 * hidden.
 */
using UnityEngine;
using System;

public class GUIWorldMap : MonoBehaviour 
{
    [Serializable]
    private struct LevelData
    {
        public GameObject parent;
        public GUIAnimator dotAnimator;
        public UISprite dotSprite;
    }

    [SerializeField]
    UILabel levelLabel;

    [SerializeField]
    AnimatorStateReference currentLevelAnimation;

    [SerializeField]
    LevelData[] levelData;

    [SerializeField]
    UISprite regularMap;

    [SerializeField]
    UISprite plusMap;

    [SerializeField]
    Color currentLevelColor = Color.white;

    [SerializeField]
    Color completedLevelColor = Color.white;

    public void RefreshDisplay()
    {
        var currentGameMode = RRGameMode.Current;

        int level = currentGameMode.CurrentLevelIndex;

        if (currentGameMode.GameType == RRGameMode.Type.Campaign_Plus)
        {
            regularMap.gameObject.SetActive(false);
            plusMap.gameObject.SetActive(true);
        }
        else
        {
            plusMap.gameObject.SetActive(false);
            regularMap.gameObject.SetActive(true);
        }

        // The index is clamped to the last dot only when the mode's level count differs from the
        // number of dots; for example, with 10 dots, index 11 becomes 9 so levelData[level] stays
        // in range.
        if (currentGameMode.NumberOfLevels != levelData.Length)
        {
            level = Mathf.Min(level, levelData.Length - 1);
        }

        for (int i = 0; i < level; ++i)
        {
            levelData[i].parent.SetActive(true);
            if (levelData[i].dotSprite != null) { levelData[i].dotSprite.color = completedLevelColor; }
            if (levelData[i].dotAnimator != null) { levelData[i].dotAnimator.GoToState(GUIAnimator.State.Show, true, true); }
        }

        levelData[level].parent.SetActive(true);

        if (levelData[level].dotSprite != null) { levelData[level].dotSprite.color = currentLevelColor; }
        if (levelData[level].dotAnimator != null)
        {
            // Wait at least one frame so that the the animation will get triggered on ontransition
            // when setting the GUIAnimator to the None state.  Also, used ForceStartingState:true 
            // with this set to the current state.
            MonoBehaviourProxy.ExecuteAfterFrames(1, () =>
            {
                levelData[level].dotAnimator.GoToState(GUIAnimator.State.None, true, false);
                levelData[level].dotAnimator.PlayAnimation(currentLevelAnimation);
            });
        }

        // Dots past the current one are switched off, so a refresh after a lower index removes
        // dots left over from an earlier display.
        for (int i = level + 1; i < levelData.Length; ++i)
        {
            levelData[i].parent.SetActive(false);
        }
    }
}
