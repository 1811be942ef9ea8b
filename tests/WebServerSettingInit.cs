using System.Runtime.CompilerServices;

namespace Tests
{
    /* No test reaches the fixed addresses that the game names: before any test runs, RR_WEB_SERVER points at the
       stand-in web server on this machine, as the host points it. */
    internal static class WebServerSettingInit
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Host.WebServerSetting.PointAtThisMachine();
        }
    }
}
