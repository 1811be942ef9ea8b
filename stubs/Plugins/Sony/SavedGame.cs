// Stand-in for Sony's PS4 SavedGame plugin (Sony.PS4.SavedGame: Main, SaveLoad, Messages): the plugin's life cycle
// and its messages, queued by the plugin and delivered to their events by Main.Update. Off the console there is no
// saved-game storage: the plugin says so when initialised, and no save or load ever runs.
using System;
using System.Collections.Generic;

namespace Sony.PS4.SavedGame
{
    public static class Messages
    {
        public class PluginMessage
        {
            public string Text;
        }
    }

    public delegate void MessageHandler(Messages.PluginMessage msg);

    public static class Main
    {
        public static event MessageHandler OnLog;
        public static event MessageHandler OnLogWarning;
        public static event MessageHandler OnLogError;

        private static bool initialised;
        private static readonly Queue<Action> pending = new Queue<Action>();

        public static void Initialise()
        {
            initialised = true;
            pending.Enqueue(() => Send(OnLogWarning, "No saved-game storage on this machine"));
        }

        public static void Update()
        {
            if (!initialised)
            {
                throw new InvalidOperationException("Sony.PS4.SavedGame.Main.Update called before Initialise");
            }
            while (pending.Count > 0)
            {
                pending.Dequeue()();
            }
        }

        private static void Send(MessageHandler handler, string text)
        {
            if (handler != null)
            {
                handler(new Messages.PluginMessage { Text = text });
            }
        }

        public static void Terminate()
        {
            initialised = false;
            pending.Clear();
        }
    }

    public static class SaveLoad
    {
        /* Raised by the save, load and delete operations, which never run here. */
#pragma warning disable CS0067
        public static event MessageHandler OnGameSaved;
        public static event MessageHandler OnGameLoaded;
        public static event MessageHandler OnGameDeleted;
        public static event MessageHandler OnCanceled;
        public static event MessageHandler OnSaveError;
        public static event MessageHandler OnLoadError;
        public static event MessageHandler OnLoadNoData;
#pragma warning restore CS0067

        /* True while a save, load or delete runs; none runs off the console. */
        public static bool IsBusy { get { return false; } }
    }
}
