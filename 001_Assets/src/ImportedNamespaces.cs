// Namespaces that game files import (using ...;) without naming any type of theirs.
// Declaring them lets those using directives resolve.

namespace AssemblyCSharp { }
namespace Game.SaveData { }
namespace BradaNo.Shared { }
namespace BradaNo.Tools.Audio { }
namespace BradaNo.Tools.Extensions { }
namespace BradaNo.Tools.Pickups { }
namespace BradaNo.Tools.Spawning { }
namespace BradaNo.Tools.Xbox { }
