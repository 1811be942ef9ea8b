using BradaNo.Tools.Input;
using I2.Loc;
using UnityEngine;
using Xunit;
using Axis = BradaNo.Tools.Input.Unity.Axis;

namespace Tests.Toolkit
{
    public class LocalizationTests : EngineTest
    {
        [Fact]
        public void KeyNamesShownForABindingAreTranslated()
        {
            InputBinding[] bindings = { new InputBinding("Boost", KeyCode.Space, doubleTap: true), new InputBinding("Steer", Axis.Type.AxisX, invert: true) };
            InputProvider provider = InputUtility.GetProvider(InputSource.MouseAndKeyboard, bindings, new TestActions());
            try
            {
                BindingDisplayInfo info = provider.GetDisplayInfo("Boost");
                Assert.Equal("Space", info.overlayText);
                Assert.True(info.isDoubleTap);

                LocalizationManager.CurrentLanguage = "French";
                Assert.Equal("Espace", provider.GetDisplayInfo("Boost").overlayText);
                Assert.Equal("Axe X -", provider.GetDisplayInfo("Steer").overlayText);
                Assert.Equal("Non assigné", ScriptLocalization.Input.Unassigned);
                Assert.Null(ScriptLocalization.Get("Input/NoSuchTerm"));
            }
            finally
            {
                LocalizationManager.CurrentLanguage = "English";
            }
        }
    }
}
