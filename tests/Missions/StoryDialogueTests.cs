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
            Random.InitState(1);
            SceneManager();
            typeof(RROverseer).GetProperty("IsGameplayModeActive").SetValue(null, true);
            Text subtitle = Player().rrHUD.UI_storySubtitle;
            try
            {
                PlayMissionBeginning(subtitle);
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
