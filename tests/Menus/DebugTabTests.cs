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
