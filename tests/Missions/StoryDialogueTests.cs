using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Missions
{
    public class StoryDialogueTests : MissionTest
    {
        /* The story data a mission's dialogue set ID points at: one mission beginning segment, 3 s long, two subtitles. */
        private static StoryDataContainer StoryData()
        {
            StorySegment segment = new StorySegment();
            Set(segment, "guid", "mission-intro");
            Set(segment, "type", StorySegment.DialogueSetType.MissionBeginning);
            Set(segment, "audio", new AudioClip("intro", 3f));
            Set(segment, "subtitles", new List<StorySubtitle> { new StorySubtitle(1, 2f, 0f), new StorySubtitle(1, 0f, 1.5f) });
            segment.OnEnable();
            StoryDialogueSet set = new StoryDialogueSet();
            Set(set, "setID", "intro");
            set.AddSegment(segment);
            StoryDataContainer story = ScriptableObject.CreateInstance<StoryDataContainer>();
            Add(story, "dialogueSets", set);
            return story;
        }

        [Fact]
        public void A_mission_beginning_plays_its_dialogue_with_its_subtitles_in_time()
        {
            Random.InitState(1);
            GeneralDataContainer general = ScriptableObject.CreateInstance<GeneralDataContainer>();
            object storyAudio = new GeneralDataContainer.StoryAudioData { dialogueEndAudio = new AudioClip("bookend", 0.2f) };
            Set(general, "storyAudio", storyAudio);
            Overseer(StoryData(), general);
            GameObject gui = new GameObject("GUIManager");
            gui.SetActive(false);
            Set(gui.AddComponent<GUIManager>(), "pauseMenu", new GameObject("PauseMenu").AddComponent<PauseMenu>());
            gui.SetActive(true);
            gui.GetComponent<GUIManager>().enabled = false;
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
            Start(Mission<SurvivalMission>(("dialogueSetID", "intro")));
            StoryMissionDialogueManager dialogue = StoryMissionDialogueManager.ActiveStoryDialogueManager;
            Assert.True(dialogue.IsDialgouePlaying);

            Run(0.5f);
            Assert.True(subtitle.enabled);
            Assert.Equal("Ride fast, ride hard.", subtitle.text);
            Run(1.5f);
            Assert.False(subtitle.enabled);
            Run(0.5f);
            Assert.Equal("They are behind you!", subtitle.text);
            Run(1.5f);
            Assert.False(dialogue.IsDialgouePlaying);
        }
    }
}
