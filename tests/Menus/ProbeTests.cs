using System;
using UnityEngine;
using Xunit;

namespace Tests.Menus
{
    public class ProbeTests : MenuTest
    {
        [Fact]
        public void Probe()
        {
            var w = MenuWorld.Start();
            Console.WriteLine("PROBE mode " + GUIManager.CurrentGUIMode + " menu " + GUIMenu.CurrentMenu);
            EngineLoop.Frame(1f/60f);
            Console.WriteLine("PROBE frame done");
        }
    }
}
