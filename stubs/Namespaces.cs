// Stand-in: the namespaces Gao and UnityEngine.Networking, imported by the game's scripts with nothing
// used from them. An empty namespace exists only inside its own assembly, so the game library compiles this file.
namespace Gao { }
namespace UnityEngine.Networking { }
