using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Tests.Toolkit;
using Xunit;

namespace Tests.Menus
{
    public class DebugTabTests : EngineTest
    {
        const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;

        [Fact]
        public void ADevelopmentBuildRegistersTheTabsOfTheClassesMarkedAsEntries()
        {
            // A release player shows no debug tabs.
            Assert.Empty(TabNames(typeof(RRDebug.GUI)));

            // Static constructors run once a process, so the development build is a fresh copy of the game in its own load context.
            var context = new GameCopy();
            try
            {
                Assembly unity = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
                unity.GetType("UnityEngine.Debug").GetProperty("isDebugBuild").SetValue(null, true);
                System.Type gui = context.LoadFromAssemblyName(new AssemblyName("Assembly-CSharp")).GetType("RRDebug+GUI");

                string[] tabs = TabNames(gui);
                Assert.Equal("General", tabs[0]);
                Assert.Contains("Debug Options", tabs);
                Assert.Contains("Memory", tabs);
            }
            finally
            {
                context.Unload();
            }
        }

        [Fact]
        public void InADevelopmentBuildTheDebugKeyShowsTheTabsAndAClickTogglesACheat()
        {
            var context = new GameCopy();
            try
            {
                Assembly unity = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
                unity.GetType("UnityEngine.Debug").GetProperty("isDebugBuild").SetValue(null, true);
                System.Type debug = context.LoadFromAssemblyName(new AssemblyName("Assembly-CSharp")).GetType("RRDebug");
                RuntimeHelpers.RunClassConstructor(debug.TypeHandle);
                System.Type gui = unity.GetType("UnityEngine.GUI");
                MethodInfo frame = unity.GetType("UnityEngine.EngineLoop").GetMethod("Frame");
                MethodInfo setKey = unity.GetType("UnityEngine.Input").GetMethod("SetKey");
                object backQuote = System.Enum.Parse(unity.GetType("UnityEngine.KeyCode"), "BackQuote");
                System.Func<string> drawn = () => string.Join(" | ", ((System.Array)gui.GetProperty("LastPass").GetValue(null)).Cast<object>());
                System.Action<int> frames = count => { for (int i = 0; i < count; i++) frame.Invoke(null, new object[] { Host.Program.FrameTime }); };
                frames(2);
                Assert.Equal("", drawn());

                setKey.Invoke(null, new[] { backQuote, true });
                frames(1);
                setKey.Invoke(null, new[] { backQuote, false });
                frames(1);
                Assert.Contains("Button \"General\" | Button \"Debug Options\"", drawn());

                gui.GetMethod("PressButton").Invoke(null, new object[] { "Debug Options" });
                frames(2);
                Assert.Contains("NeverDie: False", drawn());
                gui.GetMethod("PressButton").Invoke(null, new object[] { "Toggle: NeverDie" });
                frames(2);
                Assert.Contains("NeverDie: True", drawn());
                Assert.True((bool)debug.GetProperty("NeverDie").GetValue(null));
            }
            finally
            {
                context.Unload();
            }
        }

        static string[] TabNames(System.Type gui)
        {
            RuntimeHelpers.RunClassConstructor(gui.TypeHandle);
            return (string[])gui.GetField("guiTabNames", Statics).GetValue(null);
        }

        /* Resolves the assemblies of the test's output folder to its own copies. */
        class GameCopy : AssemblyLoadContext
        {
            public GameCopy() : base(isCollectible: true) { }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(System.AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
