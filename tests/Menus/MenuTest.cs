using System;
using System.Collections;
using Tests.Toolkit;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    /* A clean world with empty save files; the game's loading jobs run as coroutines, each until done. */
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
                EngineLoop.Frame(1f / 60f);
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
                EngineLoop.Frame(1f / 60f);
            }
        }
    }
}
