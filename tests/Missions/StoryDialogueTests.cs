using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Missions
{
    public class StoryDialogueTests : MissionTest
    {
        [Fact]
        public void A_mission_beginning_plays_its_dialogue_with_its_subtitles_in_time()
        {
            InGameplay(PlayMissionBeginning);
        }

        [Fact]
        public void A_dialogue_plays_without_errors_until_its_first_subtitle_starts()
        {
            InGameplay(subtitle =>
            {
                StorySegment segment = RROverseer.Instance.StoryData.GetDialogueSet(Host.StartScene.FirstLevelDialogueSetID).Segments[0];
                Set(segment, "subtitles", new List<StorySubtitle> { new StorySubtitle(1, 1f, 0f) });
                segment.OnEnable();
                List<string> exceptions = Tests.Toolkit.EngineTest.ExceptionsLoggedDuring(() =>
                {
                    Start(Mission<SurvivalMission>(("dialogueSetID", Host.StartScene.FirstLevelDialogueSetID)));
                    Run(2f);
                });

                Assert.Empty(exceptions);
                Assert.Equal("The bridge is theirs. Take it back.", subtitle.text);
            });
        }

        private static void InGameplay(System.Action<Text> play)
        {
            Random.InitState(1);
            SceneManager();
            typeof(RROverseer).GetProperty("IsGameplayModeActive").SetValue(null, true);
            try
            {
                play(Player().rrHUD.UI_storySubtitle);
            }
            finally
            {
                typeof(RROverseer).GetProperty("IsGameplayModeActive").SetValue(null, false);
            }
        }

        private static void PlayMissionBeginning(Text subtitle)
        {
            Start(Mission<SurvivalMission>(("dialogueSetID", Host.StartScene.FirstLevelDialogueSetID))); // the first level's mission
            StoryMissionDialogueManager dialogue = StoryMissionDialogueManager.ActiveStoryDialogueManager;
            Assert.True(dialogue.IsDialgouePlaying);

            Run(0.5f);
            Assert.True(subtitle.enabled);
            Assert.Equal("The bridge is theirs. Take it back.", subtitle.text);
            Run(1.5f);
            Assert.False(subtitle.enabled);
            Run(0.5f);
            Assert.Equal("Watch your mirrors: they ride in packs.", subtitle.text);
            Run(1.5f);
            Assert.False(dialogue.IsDialgouePlaying);
        }
    }
}
