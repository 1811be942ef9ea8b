/*
 * Persists game-wide settings and per-profile player data as indented UTF-8 XML through a platform
 * file handler. The work runs as Unity coroutines that poll a completion flag, which each file
 * operation's callback sets. LoadSettings reads one settings file into Settings. LoadPlayerData
 * then scans the Saves folder for .settings and .save files, groups the saves into PlayerProfiles
 * by profile index and fills in any missing profile or save. The current profile index is shared
 * state: once profiles are loaded it is clamped to an existing profile, and it is mirrored into
 * Settings.lastLoadedProfile so the selection persists. GameSettings, PlayerSave and
 * PlayerSettings copy their collections to or from proxy arrays around each XML write and read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static partial class SavedDataManager
{
    #region Fields

    private const string gameSettingsName = "GameSettings";
    private const string saveName = "{0}_{1}";
    private const string playerSettingsName = "{0}";

    private const string gameSettingsExtension = ".xml";
    private const string saveExtension = ".save";
    private const string playerSettingsExtension = ".settings";

    private const string gameSettingsFileName = "GameSettings.xml";
    /// <summary>
    /// Save files are named from the profile index then the save index, so save 3 of profile 2 is
    /// written as 2_3.save. Loading does not rely on the name and reads both indices from the file
    /// contents.
    /// </summary>
    private const string saveFileName = "{0}_{1}.save";
    /// <summary>
    /// Settings files carry only the profile index, e.g. 2.settings. Loading and deleting identify
    /// a profile by the index stored inside the file, not by this name.
    /// </summary>
    private const string playerSettingsFileName = "{0}.settings";

    /// <summary>
    /// Relative folder passed to the file handler for every profile settings file and save file;
    /// the game settings file is read and written without it.
    /// </summary>
    private static readonly string savesfolderRelPath = "Saves/";

    private static FileHandler fileHandler;
    /// <summary>
    /// -1 means no profile is selected; the field holds whatever value the CurrentProfileIndex
    /// setter accepted.
    /// </summary>
    private static int currentProfileIndex = -1;

    /// <summary>
    /// Gates the informational logs on the editor or debug check; warnings and the not-found
    /// messages are logged either way.
    /// </summary>
    public static bool VerboseLogging
    {
        get
        {
            return RRDebug.IsEditorOrDebugBuild;
        }
    }

    #endregion Fields

    #region Properties

    public static GameSettings Settings { get; private set; }
    public static bool AreSettingsLoaded { get; private set; }

    public static Dictionary<int, PlayerData> PlayerProfiles { get; private set; }
    public static bool ArePlayerProfilesLoaded { get; private set; }

    /// <summary>
    /// Returns the selected profile, or null when the index has no entry; PlayerProfiles must
    /// already have been assigned by LoadPlayerData.
    /// </summary>
    public static PlayerData CurrentProfile
    {
        get
        {
            return PlayerProfiles.ContainsKey(CurrentProfileIndex) ? PlayerProfiles[CurrentProfileIndex] : null;
        }
    }

    /// <summary>
    /// This property and CurrentProfileSave return null when profiles are not loaded yet or the
    /// index has no entry; the current-profile save routines rely on that to skip work.
    /// </summary>
    public static PlayerSettings CurrentProfileSettings
    {
        get
        {
            return PlayerProfiles != null && PlayerProfiles.ContainsKey(CurrentProfileIndex) ? PlayerProfiles[CurrentProfileIndex].settings : null;
        }
    }

    public static PlayerSave CurrentProfileSave
    {
        get
        {
            return PlayerProfiles != null && PlayerProfiles.ContainsKey(CurrentProfileIndex) ? PlayerProfiles[CurrentProfileIndex].CurrentSave : null;
        }
    }

    /// <summary>
    /// An index with no matching profile falls back to the first key the dictionary enumerates, or
    /// to -1 when it is empty. For example, with profiles 0 and 2 loaded, assigning 5 selects one
    /// of those two. Before PlayerProfiles exists any value is accepted unchecked, which is why
    /// LoadPlayerData assigns the index again after loading.
    /// </summary>
    public static int CurrentProfileIndex
    {
        get { return currentProfileIndex; }
        set
        {
            if (PlayerProfiles != null && !PlayerProfiles.ContainsKey(value))
            {
                if (PlayerProfiles.Count > 0)
                    value = PlayerProfiles.First().Key;
                else
                    value = -1;
            }

            currentProfileIndex = value;

            // Mirrors the accepted index into Settings, so the next SaveSettings persists the
            // selection and LoadSettings restores it.
            if (Settings != null && Settings.lastLoadedProfile != currentProfileIndex)
                Settings.lastLoadedProfile = currentProfileIndex;
        }
    }

    #endregion Properties
    
    #region Initialization

    /// <summary>
    /// Runs once before the first use of any member, so the file handler is created and initialized
    /// before any load, save or delete coroutine touches it.
    /// </summary>
    static SavedDataManager()
    {
        fileHandler = FileHandler.GetFileHandler();
        fileHandler.Initialize();
    }

    #endregion Initialization

    #region Loading

    /// <summary>
    /// Must run as a coroutine: it yields every frame until the read callback fires, then
    /// deserializes, and only after that sets AreSettingsLoaded.
    /// </summary>
    public static IEnumerator LoadSettings()
    {
        if (VerboseLogging)
            Debug.Log("Loading persistent settings from file: " + gameSettingsFileName);

        // The callback may fire during this call or on a later frame; the flag covers both cases,
        // because the loop exits at once when the flag is already set.
        bool isOperationComplete = false;
        MemoryStream memoryStream = null;
        fileHandler.ReadFileToStream(gameSettingsFileName, (ms) =>
        {
            isOperationComplete = true;
            memoryStream = ms;
        });
                                               
        while (!isOperationComplete)                                                        
            yield return null;

        // A null stream is allowed here, since a using statement skips disposal of a null resource
        // and the deserializer returns a fresh default GameSettings for it.
        using (memoryStream)
        {
            bool fileExists = memoryStream != null;
            if (!fileExists)
                PDLogger.LogAlways("Persistent settings not found.");

            Settings = DeserializeObject_Plaintext<GameSettings>(memoryStream);
            // PlayerProfiles is normally still null at this point, so the index is stored without
            // validation; LoadPlayerData later re-applies it against the loaded profiles.
            CurrentProfileIndex = Settings.lastLoadedProfile;
            
            if (VerboseLogging)
                PDLogger.Log("Loaded persistent settings.");

            // When no file existed, the defaults just created are written out so the next launch
            // finds a settings file.
            if (!fileExists)
                yield return MonoBehaviourProxy.Execute(SaveSettings());
        }

        // Runs after deserialization so the loaded useSecondaryLinuxGamepadMapping value replaces
        // the one the constructor applied from the field's initial value.
        Settings.SetInitValues();
        AreSettingsLoaded = true;
    }

    /// <summary>
    /// Serializes into memory first and only then hands the stream to the file handler. The wait
    /// sits inside the using block so the stream is not disposed before the write callback reports
    /// completion.
    /// </summary>
    public static IEnumerator SaveSettings()
    {
        if (VerboseLogging)
            PDLogger.LogAlways("Saving persistent settings file to: " + fileHandler.GetFullPath(gameSettingsFileName));

        if (Settings == null)
        {
            PDLogger.LogWarning("Attempting to save null settings to the persistent settings file. Request ignored.");
            yield break;
        }

        else using (MemoryStream memoryStream = new MemoryStream())
        {
            SerializeObject_Plaintext(Settings, memoryStream);

            bool isOperationComplete = false;
            fileHandler.WriteStreamToFile(memoryStream, gameSettingsFileName, (success) =>
            {
                isOperationComplete = true;
                if (success && VerboseLogging)
                    PDLogger.LogAlways("Saved persistent settings file.");
            });

            while (!isOperationComplete)
                yield return null;
        }
    }

    /// <summary>
    /// Fire-and-forget form: the routine is started, but the caller gets nothing to wait on.
    /// </summary>
    public static void SaveSettingsAsync()
    {
        MonoBehaviourProxy.Execute(SaveSettings());
    }

    #region Player Saves

    /// <summary>
    /// Rebuilds PlayerProfiles from disk in four passes: settings files, save files, filling in
    /// missing profiles and saves, then reselecting and patching the current profile. It should
    /// follow LoadSettings, because it reads Settings.lastLoadedProfile to restore the last-used
    /// profile.
    /// </summary>
    public static IEnumerator LoadPlayerData()
    {
        // Load all saved settings profiles
        bool isOperationComplete = false; // Wait for the asynchronous file reading to complete

        string[] playerSettingsFiles = null;
        fileHandler.GetFiles(savesfolderRelPath, "*" + playerSettingsExtension, files =>
        {
            isOperationComplete = true;
            playerSettingsFiles = files;
        });

        while (!isOperationComplete) // Wait for the asynchronous file reading to complete
            yield return null;

        if (playerSettingsFiles.Length == 0)
            PDLogger.LogAlways("No player settings found.");

        // The dictionary is replaced rather than merged, so calling this again discards any
        // in-memory changes that were not saved.
        PlayerProfiles = new Dictionary<int, PlayerData>(playerSettingsFiles.Length);
        for (int i = 0; i < playerSettingsFiles.Length; ++i)
        {
            if (VerboseLogging)
                Debug.Log("Loading player settings from file:" + savesfolderRelPath + playerSettingsFiles[i]);

            MemoryStream memoryStream = null;
            isOperationComplete = false;
            fileHandler.ReadFileToStream(savesfolderRelPath, playerSettingsFiles[i], ms =>
            {
                isOperationComplete = true;
                memoryStream = ms;
            });
                                                                                         
            while (!isOperationComplete) // Wait for the asynchronous file reading to complete
                yield return null;

            PlayerSettings playerSettings = null;
            using (memoryStream)
            {
                // A missing or unreadable file comes back as a new PlayerSettings whose
                // profileIndex is -1, which the check below rejects.
                playerSettings = DeserializeObject_Plaintext<PlayerSettings>(memoryStream);
            }

            if (VerboseLogging)
                PDLogger.Log("Loaded player settings.");

            // When two files share a profileIndex, only the one read later is kept, since the
            // indexer overwrites.
            if (playerSettings.profileIndex != -1)
                PlayerProfiles[playerSettings.profileIndex] = new PlayerData(playerSettings);
            else
                PDLogger.LogWarning("Bad player profile file found: " + playerSettingsFiles[i]); // If a file had an invalid profile index then it was probably corrupted
        }

        // Load the save files
        isOperationComplete = false; // Wait for the asynchronous file reading to complete

        string[] saveFiles = null;
        fileHandler.GetFiles(savesfolderRelPath, "*" + saveExtension, files =>
        {
            isOperationComplete = true;
            saveFiles = files;
        });

        while (!isOperationComplete) // Wait for the asynchronous file reading to complete
            yield return null;

        if (saveFiles.Length == 0)
            PDLogger.LogAlways("No player saves found.");

        for (int i = 0; i < saveFiles.Length; ++i)
        {
            if (VerboseLogging)
                Debug.Log("Loading player save from file: " + savesfolderRelPath + saveFiles[i]);

            MemoryStream memoryStream = null;
            isOperationComplete = false;
            fileHandler.ReadFileToStream(savesfolderRelPath, saveFiles[i], ms =>
            {
                isOperationComplete = true;
                memoryStream = ms;
            });

            while (!isOperationComplete) // Wait for the asynchronous file reading to complete
                yield return null;

            PlayerSave playerSave = null;
            using (memoryStream)
            {
                memoryStream.Position = 0;
                playerSave = DeserializeObject_Plaintext<PlayerSave>(memoryStream);
            }

            if (VerboseLogging)
                PDLogger.Log("Loaded player save.");

            // A save stamped with any other version is discarded. The fresh PlayerSave assigned
            // here is not added to any profile, so a profile left with no saves receives a new
            // save 0 in the pass below.
            if (playerSave.version != PlayerSave.CurrentVersionNumber)
            {
                PDLogger.LogWarning("Resetting player save because it's old. Version: " + playerSave.version); // Version numbers let us know when saves are outdated
                playerSave = new PlayerSave();
            }
            else if (playerSave.profileIndex != -1 && playerSave.saveIndex != -1)
            {
                // A save whose profile had no settings file gets an empty profile carrying the
                // save's index, so the save is kept rather than dropped.
                if (!PlayerProfiles.ContainsKey(playerSave.profileIndex))
                {
                    PDLogger.LogWarning("Player save found for a profile that doesn't exist: " + saveFiles[i] + ". Adding new profile.");

                    // Create a new profile for the save to fit into
                    PlayerData newData = new PlayerData();
                    newData.settings.profileIndex = playerSave.profileIndex;

                    PlayerProfiles[playerSave.profileIndex] = newData;

                }

                // Do not allow any duplicate save indices
                if (!PlayerProfiles[playerSave.profileIndex].saves.Exists(s => s.saveIndex == playerSave.saveIndex))
                    PlayerProfiles[playerSave.profileIndex].saves.Add(playerSave);
                else
                    PDLogger.LogWarning("Multiple player saves found with the same profile and save indices. One will be ignored.");
            }
            else
                PDLogger.LogWarning("Bad player save file found: " + saveFiles[i]); // If loading a save with an invalid index then that save was probably corrupted
        }

        // Add player data for profiles/saves that were not found
        bool fileCreated = false;
        // Guarantees at least one profile: with no valid settings or save files, profile 0 is
        // created. fileCreated only records that this happened; nothing is written to disk here.
        if (PlayerProfiles.Count == 0)
        {
            if (VerboseLogging)
                PDLogger.LogAlways("Creating new player settings.");

            PlayerData playerData = new PlayerData();
            playerData.settings.profileIndex = 0;

            PlayerProfiles[0] = playerData;
            fileCreated = true;
        }

        foreach (var playerData in PlayerProfiles.Values)
        {
            if (playerData.saves.Count == 0)
            {
                if (VerboseLogging)
                    PDLogger.LogAlways("Creating new player save for profile: " + playerData.settings.profileIndex);

                // New saves carry the owning profile's index, so SavePlayerSave later writes them
                // under that profile's file name.
                playerData.saves.Add(new PlayerSave(playerData.settings.profileIndex, 0));
                playerData.CurrentSaveIndex = 0;
            }
            else
            {
                // CurrentSaveIndex is a position in the list, not a saveIndex value. Saves read as
                // 2, 0, 1 are sorted to 0, 1, 2 and position 2 is selected, which is the highest
                // saveIndex.
                playerData.saves.Sort((s1, s2) => s1.saveIndex.CompareTo(s2.saveIndex));
                playerData.CurrentSaveIndex = playerData.saves.Count - 1;
            }
        }

        // Select the last loaded profile
        if (Settings != null)
            CurrentProfileIndex = Settings.lastLoadedProfile;

        // Bindings of a newly created profile 0 start out null; InitializeBindings pushes them
        // through the property setters, which substitute the default bindings.
        if (fileCreated)
            PlayerProfiles[0].settings.InitializeBindings();

        ArePlayerProfilesLoaded = true;

        // Loaded settings hold the raw XML arrays. A null gameplay array means the setters have
        // not yet run for this profile, so they run now to fill in defaults.
        if (CurrentProfileSettings.GameplayKeybindings_Keyboard == null)
            CurrentProfileSettings.InitializeBindings();

        // Appends the default OpenScoreMenu binding when the current profile has no input for that
        // action. Assigning through the property sends the list through sanitizing and the vote
        // and weapon-select checks again, and raises the change event.
        if (string.IsNullOrEmpty(CurrentProfileSettings.GameplayKeybindings_Keyboard.FirstOrDefault(binding => binding.action == "OpenScoreMenu").input))
        {
            List<InputBinding> keybinds = CurrentProfileSettings.GameplayKeybindings_Keyboard.ToList();
            keybinds.Add(DallaLia.GameplayInputActions.DefaultKeyboardBindings().First(binding => binding.action == "OpenScoreMenu"));
            CurrentProfileSettings.GameplayKeybindings_Keyboard = keybinds.ToArray();
        }
    }

    /// <summary>
    /// Call after loading game data and before any I2 localization start functions are called
    /// </summary>
    public static void InitializeLocalization()
    {
        // Guards against a second run: RROverseer.hasInitializedLanguage is set before any other
        // work, so a later call only logs and returns.
        if (RROverseer.hasInitializedLanguage)
        {
            PDLogger.Log("Attempting to initialize localization twice in RROverseer.  This is normal when creating a new player save, but could be an error in other situations.");
            return;
        }

        RROverseer.hasInitializedLanguage = true;

        // Remove the old language PlayerPref
        PlayerPrefs.DeleteKey("I2 Language");

        // Apply the language 
        string language = CurrentProfileSettings.language;

        // If there is no saved language setting default to using the default
        if (string.IsNullOrEmpty(language))
        {
            // An empty saved language adopts whatever I2 currently has active, so the next save
            // stores that language explicitly.
            CurrentProfileSettings.language = I2.Loc.LocalizationManager.CurrentLanguage;
        }

        // Set the language using the specified language, or default if not found
        else
        {
            // Force an update so languages are actually available
            I2.Loc.LocalizationManager.UpdateSources();

            // If found
            if (I2.Loc.LocalizationManager.HasLanguage(language))
                I2.Loc.LocalizationManager.CurrentLanguage = language;
            else
            {
                // When the saved name is not among I2's languages, I2 keeps its current language
                // and the warning records the name that failed.
                PDLogger.LogWarningFormat("Localization-Could not find saved language '{0}'", language);
                language = I2.Loc.LocalizationManager.CurrentLanguage;
            }
        }

        //Make sure there's a language for every profile
        foreach (var profile in PlayerProfiles)
        {
            // Every profile, not only the current one, is given a language when it has none and
            // has its bindings pushed through the setters, so the static binding-changed events
            // fire once per profile.
            PlayerSettings settings = profile.Value.settings;

            if (string.IsNullOrEmpty(settings.language))
                settings.language = I2.Loc.LocalizationManager.CurrentLanguage;

            settings.InitializeBindings();
        }
    }

    #endregion Player Saves

    #endregion Loading

    #region Saving

    /// <summary>
    /// Writes each profile's settings file and then each of its saves, one after another; nothing
    /// is written when profiles were never loaded.
    /// </summary>
    public static IEnumerator SavePlayerData()
    {
        if (PlayerProfiles == null)
        {
            PDLogger.LogWarning("Attempting to save null player data. Request ignored.");
            yield break;
        }

        foreach (var playerData in PlayerProfiles.Values)
        {
            yield return MonoBehaviourProxy.Execute(SavePlayerSettings(playerData.settings));

            for (int i = 0; i < playerData.saves.Count; ++i)
            {
                yield return MonoBehaviourProxy.Execute(SavePlayerSave(playerData.saves[i]));
            }
        }
    }

    public static void SavePlayerDataAsync()
    {
        MonoBehaviourProxy.Execute(SavePlayerData());
    }

    /// <summary>
    /// Writes only the selected profile's settings file; skipped when profiles are not loaded or
    /// the index has no entry.
    /// </summary>
    public static IEnumerator SaveCurrentProfileSettings()
    {
        if (CurrentProfileSettings != null)
        {
            yield return MonoBehaviourProxy.Execute(SavePlayerSettings(CurrentProfileSettings));
        }
    }

    public static void SaveCurrentProfileSettingsAsync()
    {
        MonoBehaviourProxy.Execute(SaveCurrentProfileSettings());
    }

    /// <summary>
    /// Writes only the selected save of the current profile, under the file name built from that
    /// save's profile and save indices.
    /// </summary>
    public static IEnumerator SaveCurrentProfileSave()
    {
        if (CurrentProfileSave != null)
        {
            yield return MonoBehaviourProxy.Execute(SavePlayerSave(CurrentProfileSave));
        }
    }

    public static void SaveCurrentProfileSaveAsync()
    {
        MonoBehaviourProxy.Execute(SaveCurrentProfileSave());
    }

    #endregion Saving

    #region Deleting

    /// <summary>
    /// Updates memory first, then disk. Removing the last profile recreates profile 0 with default
    /// bindings and save (0, 0). Deleting the current profile moves the selection to the first
    /// remaining key. The recreated profile is not written to disk here.
    /// </summary>
    public static IEnumerator DeleteProfile(int profileIndex)
    {
        if (PlayerProfiles != null)
        {
            PlayerProfiles.Remove(profileIndex);

            // Ensure there is always at least 1 profile
            if (PlayerProfiles.Count == 0)
            {
                var playerData = new PlayerData();
                playerData.settings.profileIndex = 0;
                playerData.settings.InitializeBindings();
                playerData.saves.Add(new PlayerSave(0, 0));

                PlayerProfiles[0] = playerData;
            }

            if (currentProfileIndex == profileIndex)
                CurrentProfileIndex = PlayerProfiles.First().Key;
        }

        // Delete the profile settings file in memory and on disk
        string[] playerSettingsFiles = null;
        bool isOperationComplete = false;
        fileHandler.GetFiles(savesfolderRelPath, "*" + playerSettingsExtension, files =>
        {
            isOperationComplete = true;
            playerSettingsFiles = files;
        });

        while (!isOperationComplete)
            yield return null;

        // Settings files are matched by the profileIndex stored inside them, so every .settings
        // file is read; a file that fails to deserialize reads as index -1.
        for (int i = 0; i < playerSettingsFiles.Length; ++i)
        {
            MemoryStream memoryStream = null;
            isOperationComplete = false;
            fileHandler.ReadFileToStream(savesfolderRelPath, playerSettingsFiles[i], ms =>
            {
                isOperationComplete = true;
                memoryStream = ms;
            });
            
            while (!isOperationComplete)
                yield return null;

            PlayerSettings playerSettings = null;
            using (memoryStream)
            {
                playerSettings = DeserializeObject_Plaintext<PlayerSettings>(memoryStream);
            }

            if (playerSettings.profileIndex == profileIndex)
            {
                isOperationComplete = false;
                fileHandler.DeleteFile(savesfolderRelPath, playerSettingsFiles[i], (success) =>
                {
                    isOperationComplete = true;
                });

                // Waits for each matching delete to finish before reading the next file.
                while (!isOperationComplete)
                    yield return null;
            }
        }

        // Delete all of the profile saves
        yield return MonoBehaviourProxy.Execute(DeleteProfileSaves(profileIndex));

        // Re-adds a save for a profile that is still present after DeleteProfileSaves cleared its
        // list. Example: deleting the only profile 0 recreates profile 0 with save (0, 0), the
        // saves pass clears that list, and this line restores save (0, 0).
        if (PlayerProfiles != null && PlayerProfiles.ContainsKey(profileIndex) && PlayerProfiles[profileIndex].saves.Count == 0)
            PlayerProfiles[profileIndex].saves.Add(new PlayerSave(profileIndex, 0));
    }

    public static void DeleteProfileAsync(int profileIndex)
    {
        MonoBehaviourProxy.Execute(DeleteProfile(profileIndex));
    }

    /// <summary>
    /// Removes every save file of the profile, then gives it a fresh save 0 and selects it; the new
    /// save reaches disk only when something saves it.
    /// </summary>
    public static IEnumerator ResetProfileSaves(int profileIndex)
    {
        yield return MonoBehaviourProxy.Execute(DeleteProfileSaves(profileIndex));

        if (PlayerProfiles != null && PlayerProfiles.ContainsKey(profileIndex))
        {
            PlayerSave newSave = new PlayerSave(profileIndex, 0);
            PlayerProfiles[profileIndex].saves.Add(newSave);
            PlayerProfiles[profileIndex].CurrentSaveIndex = 0;
        }

        // Safety if they force close on consoles before a delayed PlayerPref write would occur
        if (Application.platform == RuntimePlatform.PS4)
        {
            // Writes settings first and then all player data, so on this platform the reset is on
            // disk immediately.
            yield return MonoBehaviourProxy.Execute(SaveSettings());
            yield return MonoBehaviourProxy.Execute(SavePlayerData());
        }
    }

    public static void ResetProfileSavesAsync(int profileIndex)
    {
        MonoBehaviourProxy.Execute(ResetProfileSaves(profileIndex));
    }

    #endregion Deleting

    #region Utility

    /// <summary>
    /// The file name comes only from profileIndex, so a profile's settings always overwrite its
    /// single file; profile 3 writes Saves/3.settings.
    /// </summary>
    private static IEnumerator SavePlayerSettings(PlayerSettings playerSettings)
    {
        int profileIndex = playerSettings.profileIndex;
        string fileName = string.Format(playerSettingsFileName, profileIndex);
        if (VerboseLogging)
            PDLogger.Trace("Saving player settings file to: " + savesfolderRelPath + fileName);

        using (MemoryStream memoryStream = new MemoryStream())
        {
            SerializeObject_Plaintext(playerSettings, memoryStream);
            
            bool isOperationComplete = false;
            fileHandler.WriteStreamToFile(memoryStream, savesfolderRelPath, fileName, (success) =>
            {
                isOperationComplete = true;
                if (success && VerboseLogging)
                    PDLogger.Trace("Saved player settings file.");
        });
            
            while (!isOperationComplete)
                yield return null;
        }
    }

    /// <summary>
    /// Stamps the current version before serializing, so a file written here passes the version
    /// check in LoadPlayerData; save 0 of profile 1 goes to Saves/1_0.save.
    /// </summary>
    private static IEnumerator SavePlayerSave(PlayerSave playerSave)
    {
        int profileIndex = playerSave.profileIndex;
        int saveIndex = playerSave.saveIndex;
        playerSave.version = PlayerSave.CurrentVersionNumber; // Make sure the latest version is always saved
        string fileName = string.Format(saveFileName, profileIndex, saveIndex);

        if (VerboseLogging)
            PDLogger.LogAlways("Saving player save file to: " + fileHandler.GetFullPath(savesfolderRelPath, fileName));

        using (MemoryStream memoryStream = new MemoryStream())
        {
            SerializeObject_Plaintext(playerSave, memoryStream);

            bool isOperationComplete = false;
            fileHandler.WriteStreamToFile(memoryStream, savesfolderRelPath, fileName, (success) =>
            {
                isOperationComplete = true;
                if (success && VerboseLogging)
                    PDLogger.Log("Saved player save file.");
            });

            while (!isOperationComplete)
                yield return null;
        }
    }

    /// <summary>
    /// Reads every .save file to learn its profile index, starts a delete for each match and then
    /// clears the profile's in-memory list. The deletes are started with no callback, so this
    /// routine does not wait for them.
    /// </summary>
    private static IEnumerator DeleteProfileSaves(int profileIndex)
    {
        bool isOperationComplete = false;
        string[] saveFiles = null;
        fileHandler.GetFiles(savesfolderRelPath, "*" + saveExtension, files =>
        {
            isOperationComplete = true;
            saveFiles = files;
        });

        while (!isOperationComplete)
            yield return null;

        for (int i = 0; i < saveFiles.Length; ++i)
        {
            MemoryStream memoryStream = null;
            isOperationComplete = false;
            fileHandler.ReadFileToStream(savesfolderRelPath, saveFiles[i], ms =>
            {
                isOperationComplete = true;
                memoryStream = ms;
            });

            while (!isOperationComplete)
                yield return null;

            PlayerSave playerSave = null;
            using (memoryStream)
            {
                playerSave = DeserializeObject_Plaintext<PlayerSave>(memoryStream);
            }

            if (playerSave.profileIndex == profileIndex)
                fileHandler.DeleteFile(savesfolderRelPath, saveFiles[i], null);
        }

        if (PlayerProfiles != null && PlayerProfiles.ContainsKey(profileIndex))
            PlayerProfiles[profileIndex].saves.Clear();
    }

    /// <summary>
    /// Calls the object's OnBeforeSerialize hook first so the proxy arrays are filled, then writes
    /// indented UTF-8 XML into the caller's stream. Disposing the XmlWriter flushes it, and with
    /// default writer settings the stream stays open for the file write that follows.
    /// </summary>
    private static void SerializeObject_Plaintext<T>(T objectToSerialize, Stream stream) where T : class, IPlaintextSerializable, new()
    {
        if (stream == null)
        {
            PDLogger.LogWarning("Cannot serialize a null stream.");
            return;
        }

        try
        {
            objectToSerialize.OnBeforeSerialize();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;

            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, objectToSerialize);
            }
        }
        catch (Exception e)
        {
            // Failures are logged and swallowed, and on XboxOne not logged at all; the caller
            // still writes whatever bytes reached the stream.
            if (Application.platform != RuntimePlatform.XboxOne)
                PDLogger.LogError("Failed to plaintext serialize object of type: " + typeof(T) + "\n\n" + e);
        }
    }

    /// <summary>
    /// Never returns null: a null stream, an exception or a result that is not a T all yield new
    /// T(). The OnAfterDeserialize hook runs only on objects built from XML; the fallback relies on
    /// its constructor, which for PlayerSave and PlayerSettings calls the same Initialize.
    /// </summary>
    private static T DeserializeObject_Plaintext<T>(Stream stream) where T : class, IPlaintextSerializable, new()
    {
        T deserializedObject = null;

        if (stream != null)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    deserializedObject = serializer.Deserialize(reader) as T;

                    deserializedObject.OnAfterDeserialize();
                }
            }
            catch (Exception e)
            {
                PDLogger.LogWarning("Unable to deserialize a plain text stream of type: " + typeof(T) + ". A new one will be created.\n\n" + e);
            }
        }

        if (deserializedObject == null)
            deserializedObject = new T();

        return deserializedObject;
    }

    #endregion Utility

    #region Types

    /// <summary>
    /// Machine-wide options kept in the single game settings file. XmlSerializer writes the public
    /// fields, and the field initializers are the defaults used for a missing or unreadable file.
    /// </summary>
    [Serializable]
    public class GameSettings : ISerializationCallbackReceiver, IPlaintextSerializable
    {
        public bool fullscreen = true;
        public Resolution resolution;
        public int antialiasing;
        public bool vsync;
        public int qualityLevelMacro = 4;
        public int textureQuality;
        public int shadowDetail;
        public float fieldOfView = 60;
        public int shadowDistance = 190;
        public bool rearView = true;

        public float masterVolume = 1;
        public float musicVolume = 1;
        public float sfxVolume = 1;
        public float voiceOverVolume = 1;

        /// <summary>
        /// -1 until a profile is selected; the CurrentProfileIndex setter keeps it in sync.
        /// </summary>
        public int lastLoadedProfile = -1;
        public bool resetBindings3 = true;

        public bool useSecondaryLinuxGamepadMapping;

        /// <summary>
        /// Prefers 1280x720 when the screen lists it, otherwise the last listed resolution.
        /// XmlSerializer also runs this constructor before assigning fields, so a loaded resolution
        /// replaces the one picked here.
        /// </summary>
        public GameSettings()
        {
            if (Screen.resolutions.Length > 0)
            {

                //720p is default if available
                var target = Screen.resolutions.Cast<Resolution?>().FirstOrDefault(r => r.Value.height == 720 && r.Value.width == 1280);
                // Casting to Resolution? lets FirstOrDefault return null when nothing matches,
                // rather than a default struct that could not be told apart from a real entry.
                if (target != null )
                {
                    PDLogger.LogAlways("Setting Default Resolution to 720p");
                    resolution = target.Value;
                }
                else
                {
                    PDLogger.LogAlways("720p not found, setting to max resolution");
                    resolution = Screen.resolutions[Screen.resolutions.Length - 1];
                }
           
                
            }
            // Applies the field's initial value; SetInitValues applies it again after loading.
            InputUtility.UseSecondaryLinuxMapping = useSecondaryLinuxGamepadMapping;
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        public void SetInitValues()
        {
            InputUtility.UseSecondaryLinuxMapping = useSecondaryLinuxGamepadMapping;
        }
    }

    /// <summary>
    /// In-memory pairing of one profile's settings with its saves. It is never serialized itself;
    /// its parts are written as separate files.
    /// </summary>
    public class PlayerData
    {
        public readonly PlayerSettings settings;
        public readonly List<PlayerSave> saves = new List<PlayerSave>();

        private int currentSaveIndex;

        public PlayerData()
        {
            settings = new PlayerSettings();
        }

        public PlayerData(PlayerSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Out-of-range assignments are ignored: with 3 saves, setting 3 or -1 keeps the old
        /// position.
        /// </summary>
        public int CurrentSaveIndex
        {
            get { return currentSaveIndex; }
            set
            {
                if (value >= 0 && value < saves.Count)
                    currentSaveIndex = value;
            }
        }

        /// <summary>
        /// Indexes the list by position, so it needs at least one save. LoadPlayerData,
        /// DeleteProfile and ResetProfileSaves arrange this by adding a save to a profile they
        /// leave empty.
        /// </summary>
        public PlayerSave CurrentSave
        {
            get { return saves[currentSaveIndex]; }
        }
    }

    /// <summary>
    /// One save slot of a profile, stored as its own XML file. Runtime collections are marked
    /// XmlIgnore and mirrored into public proxy arrays around serialization; Dictionary in
    /// particular cannot be written by XmlSerializer.
    /// </summary>
    [Serializable]
    public class PlayerSave : ISerializationCallbackReceiver, IPlaintextSerializable
    {
        /// <summary>
        /// LoadPlayerData discards any file whose version differs from this value, so raising it
        /// drops all existing saves.
        /// </summary>
        public const int CurrentVersionNumber = 1; // This is the version of the serialized data. Not a version of the game.

        /// <summary>
        /// -1 marks a save built by the parameterless constructor or a failed read; LoadPlayerData
        /// rejects files whose profile or save index is still -1.
        /// </summary>
        public int profileIndex = -1;
        public int saveIndex = -1;
        public int version = -1;

        // Campaign values
        public bool hasBeatenCampaign;
        public bool hasSeenStory;
        public bool hasSeenToBeContinued;
        [XmlIgnore]
        public HashSet<string> storySegmentsEncountered;
        public int missionsSinceLastPlayerChoice;

        [Obsolete("This should not be used in code. It only exists to aid in serialization.")]
        public string[] storySegmentsEncounteredProxy;

        public float totalMaxHealthReduction;

        [XmlIgnore]
        public HashSet<int> missionsPlayed;

        [XmlIgnore]
        public Dictionary<RRMission.TypeOfMission, int> missionsPlayedSinceType;

        [Obsolete("This should not be used in code. It only exists to aid in serialization.")]
        public int[] missionsPlayedProxy;

        [Obsolete("This should not be used in code. It only exists to aid in serialization.")]
        public SerialiazableKeyValuePair<RRMission.TypeOfMission, int>[] missionsPlayedSinceTypeProxy;

        /// <summary>
        /// Holds only the position and time of a RaceResult, so quick race results can be written
        /// as XML.
        /// </summary>
        public struct RaceResultProxy
        {
            public int finishPosition;
            public float finishTime;

            public RaceResultProxy(int finishPosition, float finishTime)
            {
                this.finishPosition = finishPosition;
                this.finishTime = finishTime;
            }
        }

        [XmlIgnore]
        public Dictionary<int, RaceResult> quickRaceResults;

        [Obsolete("This should not be used in code. It only exists to aid in serialization.")]
        public SerialiazableKeyValuePair<int, RaceResultProxy>[] quickRaceResultsProxy;

        // Level 1 Upgrades
        public int maxHealthUpRank;
        public int baseArmorUpRank;
        public int baseDamageUpRank;
        public int maxNitroUpRank;
        public int bikeOneUpgradeRank;
        public int bikeTwoUpgradeRank;
        public int bikeThreeUpgradeRank;
        public int bikeFourUpgradeRank;
        public int bikeFiveUpgradeRank;
        public int startWithMeleeWeaponRank;
        public int startwithC4Rank;
        public bool startWithSword;
        public bool startWithBasicWeapon;
        public bool startWithGun;

        // Level 2 Upgrades
        public int nitroGainUpRank;
        public int chanceOfDisarmingUpRank;
        public int critChanceUpRank;
        public int critDamageUpRank;
        public int critChargeRateRank;
        public int hitStunDownRank;
        public int healthGainUpRank;
        public bool hasDefyDeath;
        public bool has2xHealthMultiplier;
        public bool convertsNitroToHealth;

        // Level 3 Upgrades
        public int increasedWeaponDurabilityRank;
        public int increasedAmmoRank;
        public bool skipLevelOne;
        public bool skipLevelTwo;
        public bool skipLevelThree;
        public int xpGainUpRank;
        public int keepXPWhenRestartingRank;
        public int moneyGainUpRank;
        public int superMoneyGainUpRank;
        public int storeCostDownRank;
        public int hasAdditionalStoreItems;
        public int mrMoneyMultiplierRank;
        public int mrNitroMultiplierRank;
        public int mrHealthMultiplierRank;

        //Level 4 upgrades
        public bool hasTwoShotItem;
        public int bluntWeaponArmor;
        public int swordWeaponArmor;
        public int bulletWeaponArmor;
        public int crashArmor;
        public int combatArmor;
        public int alliesHaveIncreasedHealth;
        public int missionCompletedMoneyGainUpRank;
        public int amountOfXPAtDeath;
        public int allyAttackUpRank;
        public int startWithJumpJetRank;

        // Unlockables
        public bool storeFoodHealsMore;
        public bool unlockTwoStarGuns;
        public bool fullNitroAtStart;
        public CampaignState crashRestoreState;
        public bool unlockAllRidersAndBikes;
        public bool hasGottenToRooftops;
        public bool hasDied;
        public bool hasGottenToRuinedCity;
        public int MeleeKills;
        public int MoneyAcquired;
        public int NumberOfWins;
        public int NumberOfCampaignPlusWins;
        public List<string> ridersUsedToBeatCampaign;
        public List<string> ridersUsedToBeatCampaignPlus;

        // Tutorial
        public bool tutorialDeflectViewed;
        public bool tutorialNitroViewed;
        public bool tutorialWeaponSelectViewed;
        public bool tutorialDropWeaponViewed;
        public bool tutorialHandbrakeViewed;
        public bool tutorialAimAndFireGunViewed;
        public bool tutorialGrabViewed;
        public bool tutorialSwordOnHelmetViewed;
        public bool tutorialBluntOnPowershieldViewed;
        public bool tutorialGrapplingHookViewed;
        public bool tutorialLuckSystemViewed;
        public bool tutorialJumpJetsViewed;
        public bool tutorialLogTrucksViewed;
        public bool tutorialCritalStrikeViewed;
        public bool tutorialShootGunViewed;

        //Warnings
        public bool hasTattieBogleWarningBeenDisplayed;
        public bool has32bitOSWarningBeenDisplayed;

        //Target level for skip
        public int levelSkipTargetMission;

        public PlayerSave()
        {
            Initialize();
        }

        public PlayerSave(int profileIndex, int saveIndex)
        {
            this.profileIndex = profileIndex;
            this.saveIndex = saveIndex;
            Initialize();
        }

        /// <summary>
        /// Counts the skip flags that are set; skipLevelOne and skipLevelThree together give 2.
        /// </summary>
        public int levelSkipRank
        {
            get
            {
                int result = 0;

                if (skipLevelOne)
                    result++;
                if (skipLevelTwo)
                    result++;
                if (skipLevelThree)
                    result++;

                return result;
            }
        }

        /// <summary>
        /// Copies each runtime collection into its proxy array before writing. The collections must
        /// be non-null, which Initialize arranges in both constructors and after each load.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            storySegmentsEncounteredProxy = storySegmentsEncountered.ToArray();
            missionsPlayedProxy = missionsPlayed.ToArray();
            missionsPlayedSinceTypeProxy = missionsPlayedSinceType.Select(pair => new SerialiazableKeyValuePair<RRMission.TypeOfMission, int>(pair.Key, pair.Value)).ToArray();

            quickRaceResultsProxy = new SerialiazableKeyValuePair<int, RaceResultProxy>[quickRaceResults.Count];
            int index = 0;
            foreach (var keyValue in quickRaceResults)
            {
                quickRaceResultsProxy[index++] = new SerialiazableKeyValuePair<int, RaceResultProxy>(
                    keyValue.Key, new RaceResultProxy(keyValue.Value.finishPosition, keyValue.Value.finishTime)
                );
            }
        }

        /// <summary>
        /// Rebuilds the runtime collections from any proxies present in the XML, and duplicate keys
        /// keep the last entry. Race results come back with a null first argument, because only
        /// position and time were stored.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (storySegmentsEncounteredProxy != null)
                storySegmentsEncountered = new HashSet<string>(storySegmentsEncounteredProxy);

            if (missionsPlayedProxy != null)
                missionsPlayed = new HashSet<int>(missionsPlayedProxy);

            if (missionsPlayedSinceTypeProxy != null)
            {
                missionsPlayedSinceType = new Dictionary<RRMission.TypeOfMission, int>(+missionsPlayedSinceTypeProxy.Length);
                for (int i = 0; i < missionsPlayedSinceTypeProxy.Length; ++i)
                {
                    missionsPlayedSinceType[missionsPlayedSinceTypeProxy[i].key] = missionsPlayedSinceTypeProxy[i].value;
                }
            }

            if (quickRaceResultsProxy != null)
            {
                quickRaceResults = new Dictionary<int, RaceResult>(quickRaceResultsProxy.Length);
                for (int i = 0; i < quickRaceResultsProxy.Length; ++i)
                {
                    quickRaceResults[quickRaceResultsProxy[i].key] = new RaceResult(
                        null, quickRaceResultsProxy[i].value.finishPosition, quickRaceResultsProxy[i].value.finishTime
                    );
                }
            }

            // Fills in anything the file lacked, after the proxies have been applied.
            Initialize();
        }

        /// <summary>
        /// Creates any missing collection and gives every mission type that has no count an entry
        /// of 0, so enum values added after a file was written still have a value. It also resets
        /// levelSkipTargetMission to 0 on each construction and load, so that value never carries
        /// over from a file.
        /// </summary>
        private void Initialize()
        {
            if (storySegmentsEncountered == null)
                storySegmentsEncountered = new HashSet<string>();

            if (missionsPlayed == null)
                missionsPlayed = new HashSet<int>();

            if (missionsPlayedSinceType == null)
                missionsPlayedSinceType = new Dictionary<RRMission.TypeOfMission, int>();
            foreach (RRMission.TypeOfMission type in Enum.GetValues(typeof(RRMission.TypeOfMission)))
            {
                if (!missionsPlayedSinceType.ContainsKey((type)))
                    missionsPlayedSinceType[type] = 0;
            }

            if (quickRaceResults == null)
                quickRaceResults = new Dictionary<int, RaceResult>();

            if (ridersUsedToBeatCampaign == null)
                ridersUsedToBeatCampaign = new List<string>();

            if (ridersUsedToBeatCampaignPlus == null)
                ridersUsedToBeatCampaignPlus = new List<string>();

            levelSkipTargetMission = 0;
        }
    }

    /// <summary>
    /// Per-profile options kept in their own file. Keybindings are written and read through the
    /// public obsolete fields, so the properties' defaults, sanitizing and change events apply only
    /// when InitializeBindings or a property setter runs.
    /// </summary>
    [Serializable]
    public class PlayerSettings : ISerializationCallbackReceiver, IPlaintextSerializable
    {
        /// <summary>
        /// -1 means the settings did not come from a valid file; LoadPlayerData skips files that
        /// still carry it.
        /// </summary>
        public int profileIndex = -1;

        public string language;

        // Mouse
        public float mouseXSensitivity = 5;
        public float mouseYSensitivity = 5;
        public bool mouseInvertYAxis = false;
        public bool mouseAutoCenterCamera = false;

        // Controller
        public float controllerXSensitivity = 5;
        public float controllerYSensitivity = 5;
        public bool controllerInvertYAxis = false;
        public bool controllerAutoCenterCamera = true;
        public bool controllerRumble = true;

        // Online
        public int onlinePlayerLevel = 1;
        public int onlinePlayerExperience;

        /// <summary>
        /// Null or empty input is replaced by the default GUI bindings, then sanitized and stored,
        /// and the static change event is raised with the stored array.
        /// </summary>
        [XmlIgnore]
        public InputBinding[] GUIKeybindings_Keyboard
        {
            get { return guiKeybindings_Keyboard; }
            set
            {
                if (value == null || value.Length == 0)
                    value = DallaLia.GUIInputActions.DefaultKeyboardBindings();

                guiKeybindings_Keyboard = SanitizeBindings(value);
                //Need to do this because of the simple input module (spent 2 hours tracking this down)
                for (int i = 0; i < value.Length; i++)
                {
                    value[i].doubleTap = false;
                }
                if (GUIKeybindings_KeyboardChanged != null)
                    GUIKeybindings_KeyboardChanged(guiKeybindings_Keyboard);
            }
        }

        /// <summary>
        /// After defaults and sanitizing, appends default bindings for actions the array lacks:
        /// SelectWeaponInGroup when it has no input, and the two kick-vote actions only when
        /// neither has an input. Example: an array with KickPlayerVoteYes bound but no
        /// KickPlayerVoteNo gets no vote bindings appended.
        /// </summary>
        [XmlIgnore]
        public InputBinding[] GameplayKeybindings_Keyboard
        {
            get { return gameplayKeybindings_Keyboard; }
            set
            {
                if (value == null || value.Length == 0)
                    value = DallaLia.GameplayInputActions.DefaultKeyboardBindings();

                gameplayKeybindings_Keyboard = SanitizeBindings(value);

                //Go find BOTH controller keybindings
                InputBinding controllerNo = gameplayKeybindings_Keyboard.FirstOrDefault(binding => binding.action == "KickPlayerVoteNo");
                InputBinding controllerYes = gameplayKeybindings_Keyboard.FirstOrDefault(binding => binding.action == "KickPlayerVoteYes");
                InputBinding controllerSelect = gameplayKeybindings_Keyboard.FirstOrDefault(binding => binding.action == "SelectWeaponInGroup");

                //Put bindings into a list so we can easily resize the array
                List<InputBinding> newXboxBindingsList = gameplayKeybindings_Keyboard.ToList();

                //If the controller index is NOT present, we need to update the array to have the DEFAULT bindings for it
                if (string.IsNullOrEmpty(controllerSelect.input))
                {
                    controllerSelect = DallaLia.GameplayInputActions.DefaultKeyboardBindings().First(binding => binding.action == "SelectWeaponInGroup");
                    newXboxBindingsList.Add(controllerSelect);
                }

                //If the users new setting dont exist, then we need to put them in.
                if (string.IsNullOrEmpty(controllerNo.input) && string.IsNullOrEmpty(controllerYes.input))
                {
                    controllerNo = DallaLia.GameplayInputActions.DefaultKeyboardBindings().First(binding => binding.action == "KickPlayerVoteNo");
                    controllerYes = DallaLia.GameplayInputActions.DefaultKeyboardBindings().First(binding => binding.action == "KickPlayerVoteYes");
                    newXboxBindingsList.Add(controllerNo);
                    newXboxBindingsList.Add(controllerYes);
                }

                //set the new array to be the new settings with the short list possibly lengthened
                gameplayKeybindings_Keyboard = newXboxBindingsList.ToArray();

                // Controller events will need to be rebuilt
                if (GameplayKeybindings_KeyboardChanged != null)
                    GameplayKeybindings_KeyboardChanged(gameplayKeybindings_Keyboard);
            }
        }

        /// <summary>
        /// Static, so subscribers hear changes made to any profile's settings, not only the current
        /// profile's.
        /// </summary>
        public static event Action<InputBinding[]> GUIKeybindings_KeyboardChanged;
        public static event Action<InputBinding[]> GameplayKeybindings_KeyboardChanged;

        /// <summary>
        /// Public so XmlSerializer writes and reads them; the properties above are XmlIgnore and
        /// use these fields as their storage.
        /// </summary>
        [Obsolete("This should not be used in code. Use the properties instead.")]
        public InputBinding[] guiKeybindings_Keyboard;
        [Obsolete("This should not be used in code. Use the properties instead.")]
        public InputBinding[] gameplayKeybindings_Keyboard;

        public PlayerSettings()
        {
            Initialize();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            Initialize();
        }

        /// <summary>
        /// Drops bindings whose action is null or empty. The input array is returned unchanged when
        /// all bindings are valid, otherwise a new filtered array; three bindings with one empty
        /// action give two.
        /// </summary>
        private InputBinding[] SanitizeBindings(InputBinding[] bindings)
        {
            Predicate<InputBinding> invalidFilter = (b) => !string.IsNullOrEmpty(b.action);
            if (!Array.TrueForAll(bindings, invalidFilter))
                bindings = Array.FindAll(bindings, invalidFilter);

            return bindings;
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Re-assigns the stored arrays through their own properties, so loaded or null bindings
        /// get defaults, sanitizing, the appended actions and the change events.
        /// </summary>
        public void InitializeBindings()
        {
            GUIKeybindings_Keyboard = guiKeybindings_Keyboard;
            GameplayKeybindings_Keyboard = gameplayKeybindings_Keyboard;
        }
    }

    #endregion Types
}
