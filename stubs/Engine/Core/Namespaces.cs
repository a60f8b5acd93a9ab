// Stand-in for the game engine's UnityEngine.Events and UnityEngine.UI namespaces (not the real
// engine): the game imports them but uses nothing from them. A namespace with no type in it does
// not exist for other assemblies, so each holds one internal placeholder.
namespace UnityEngine.Events
{
	static class NamespacePlaceholder
	{
	}
}

namespace UnityEngine.UI
{
	static class NamespacePlaceholder
	{
	}
}
