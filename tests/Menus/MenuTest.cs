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

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.Frame(1f / 60f);
            }
        }
    }
}
