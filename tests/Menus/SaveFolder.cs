using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Tests.Menus
{
    /* The desktop file handler keeps its folder (the user's documents + "Road Redemption/") from its first use, and
       PlayerPrefs its file: both go to one temp folder for this test process, set before any test runs. */
    public static class SaveFolder
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "rr-tests-" + Environment.ProcessId);
        public static string Game { get { return Path.Combine(Root, "Road Redemption"); } }

        [ModuleInitializer]
        internal static void Init()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Root);
            Environment.SetEnvironmentVariable("HOME", Root);
            PlayerPrefs.filePath = Path.Combine(Root, "PlayerPrefs.txt");
            AppDomain.CurrentDomain.ProcessExit += (sender, args) =>
            {
                try { Directory.Delete(Root, true); } catch (IOException) { }
            };
        }

        public static void Clear()
        {
            if (Directory.Exists(Game))
            {
                Directory.Delete(Game, true);
            }
        }
    }
}
