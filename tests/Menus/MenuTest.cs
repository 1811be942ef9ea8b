using System;
using System.Collections;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    /* A clean world with empty save files; the game started as the host starts it (its start scene), or its loading jobs run
       as coroutines, each until done. */
    public abstract class MenuTest : EngineTest
    {
        protected MenuTest()
        {
            SaveFolder.Clear();
        }

        protected static void Run(IEnumerator routine)
        {
            bool done = false;
            MonoBehaviourProxy.Execute(Wrap(routine, () => done = true));
            for (int i = 0; i < 100 && !done; i++)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
            }
            Assert.True(done, "coroutine did not finish");
        }

        private static IEnumerator Wrap(IEnumerator routine, Action onDone)
        {
            yield return MonoBehaviourProxy.Execute(routine);
            onDone();
        }

        /* The game's start: settings, then the profiles. */
        protected static void LoadSaves()
        {
            Run(SavedDataManager.LoadSettings());
            Run(SavedDataManager.LoadPlayerData());
        }

        /* The start scene built, run until the main menu takes keys. */
        protected static RROverseer StartGame()
        {
            RROverseer overseer = Host.StartScene.Build();
            for (int i = 0; i < 60 * 20 && !(GUIMenu.CurrentMenu is MainMenu && GUIInputManager.SystemSelection.selected != null); i++)
            {
                Frames(1);
            }
            Frames(30);
            Assert.IsType<MainMenu>(GUIMenu.CurrentMenu);
            return overseer;
        }

        /* A key pressed as a user types it, then the menus' time to follow. */
        protected static void Press(KeyCode key)
        {
            Tap(key);
            Frames(20);
        }

        /* The down key pressed until the named button is selected. */
        protected static void MoveTo(string name)
        {
            for (int i = 0; i < 30 && GUIInputManager.SystemSelection.selected.name != name; i++)
            {
                Press(KeyCode.DownArrow);
            }
            Assert.Equal(name, GUIInputManager.SystemSelection.selected.name);
        }

        /* The menu selection moves to the interactable, as the mouse or the arrow keys move it. */
        protected static void Choose(GUIInteractable interactable, int player = 4)
        {
            GUIInputManager.SelectionState state = GUIInputManager.CurrentSelectionLayer.playerStates[player];
            state.SetSelection(interactable);
            Assert.Same(interactable, state.selected);
        }

        /* A key pressed for one frame, then released. */
        protected static void Tap(KeyCode key)
        {
            Input.SetKey(key, true);
            Frames(1);
            Input.SetKey(key, false);
            Frames(1);
        }

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
            }
        }
    }
}
