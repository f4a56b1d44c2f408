// Stand-in for outside namespaces that the game names only in `using` lines (Facebook Unity SDK, Firebase
// Messaging, MasterAudio, Modern UI Pack, TheNextFlow plugins, SimpleJSON, the engine's Networking, Windows and
// Audio modules, and leftovers whose origin is unknown). Nothing in them is used. A namespace with no type in it
// does not exist for another assembly, so each holds one internal marker class.
namespace Facebook.Unity { static class UsingOnly { } }
namespace Firebase.Messaging { static class UsingOnly { } }
namespace DarkTonic.MasterAudio { static class UsingOnly { } }
namespace Michsky.UI.ModernUIPack { static class UsingOnly { } }
namespace TheNextFlow.UnityPlugins { static class UsingOnly { } }
namespace SimpleJSON { static class UsingOnly { } }
namespace SkaterSounds { static class UsingOnly { } }
namespace UI { static class UsingOnly { } }
namespace ScratcherPrefab { static class UsingOnly { } }
namespace Boosters.Gameplay { static class UsingOnly { } }
namespace UnityEngine.Networking { static class UsingOnly { } }
namespace UnityEngine.Windows { static class UsingOnly { } }
namespace UnityEngine.Audio { static class UsingOnly { } }
