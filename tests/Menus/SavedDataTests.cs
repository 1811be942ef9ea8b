using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Menus
{
    public class SavedDataTests : MenuTest
    {
        [Fact]
        public void SettingsAndProfileAreSavedToXmlAndLoadedBack()
        {
            LoadSaves();
            Assert.True(File.Exists(Path.Combine(SaveFolder.Game, "GameSettings.xml")));

            SavedDataManager.Settings.musicVolume = 0.25f;
            SavedDataManager.CurrentProfileSettings.language = "Spanish";
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 3;
            SavedDataManager.CurrentProfileSave.missionsPlayedSinceType[RRMission.TypeOfMission.Survival] = 2;
            SavedDataManager.CurrentProfileSave.quickRaceResults[5] = new RaceResult(null, 1, 62.5f);
            SavedDataManager.CurrentProfileSave.quickRaceResults[7] = new RaceResult(null, 3, 70f);
            Run(SavedDataManager.SaveSettings());
            Run(SavedDataManager.SavePlayerData());
            Assert.Contains("<musicVolume>0.25</musicVolume>", File.ReadAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml")));
            Assert.True(File.Exists(Path.Combine(SaveFolder.Game, "Saves", "0.settings")));
            Assert.True(File.Exists(Path.Combine(SaveFolder.Game, "Saves", "0_0.save")));

            SavedDataManager.Settings.musicVolume = 1f;
            LoadSaves();
            Assert.Equal(0.25f, SavedDataManager.Settings.musicVolume);
            Assert.Equal(0, SavedDataManager.CurrentProfileIndex);
            Assert.Equal("Spanish", SavedDataManager.CurrentProfileSettings.language);
            Assert.Equal(3, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Assert.Equal(2, SavedDataManager.CurrentProfileSave.missionsPlayedSinceType[RRMission.TypeOfMission.Survival]);
            Assert.Equal(new[] { 5, 7 }, SavedDataManager.CurrentProfileSave.quickRaceResults.Keys.OrderBy(id => id));
            Assert.Equal(62.5f, SavedDataManager.CurrentProfileSave.quickRaceResults[5].finishTime);
            Assert.Equal(3, SavedDataManager.CurrentProfileSave.quickRaceResults[7].finishPosition);
        }

        [Fact]
        public void ASaveOfAnOlderVersionIsReplacedByAFreshOne()
        {
            LoadSaves();
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 3;
            Run(SavedDataManager.SavePlayerData());
            string file = Path.Combine(SaveFolder.Game, "Saves", "0_0.save");
            File.WriteAllText(file, File.ReadAllText(file).Replace("<version>1</version>", "<version>0</version>"));

            LoadSaves();

            Assert.Equal(0, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
            Assert.Equal(0, SavedDataManager.CurrentProfileSave.profileIndex);
        }

        [Fact]
        public void UnreadableSettingsFallBackToTheDefaults()
        {
            Directory.CreateDirectory(SaveFolder.Game);
            File.WriteAllText(Path.Combine(SaveFolder.Game, "GameSettings.xml"), "<GameSettings><musicVolume>0.5");

            Run(SavedDataManager.LoadSettings());

            Assert.True(SavedDataManager.AreSettingsLoaded);
            Assert.Equal(1f, SavedDataManager.Settings.musicVolume);
            Assert.Equal(4, SavedDataManager.Settings.qualityLevelMacro);
        }

        [Fact]
        public void ASaveWhoseProfileSettingsAreLostIsLoadedIntoAFreshProfile()
        {
            LoadSaves();
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 3;
            Run(SavedDataManager.SavePlayerData());
            File.Delete(Path.Combine(SaveFolder.Game, "Saves", "0.settings"));

            LoadSaves();

            Assert.NotNull(SavedDataManager.CurrentProfileSave);
            Assert.Equal(3, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
        }

        [Fact]
        public void ResettingAProfileWithTwoSavesLeavesOneFreshCurrentSave()
        {
            LoadSaves();
            Run(SavedDataManager.SavePlayerData());
            string save = File.ReadAllText(Path.Combine(SaveFolder.Game, "Saves", "0_0.save"));
            File.WriteAllText(Path.Combine(SaveFolder.Game, "Saves", "0_1.save"), save.Replace("<saveIndex>0</saveIndex>", "<saveIndex>1</saveIndex>"));
            LoadSaves();
            SavedDataManager.CurrentProfileSave.maxHealthUpRank = 3;

            Run(SavedDataManager.ResetProfileSaves(0));

            Assert.Equal(0, SavedDataManager.CurrentProfileSave.maxHealthUpRank);
        }
    }
}
