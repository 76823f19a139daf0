// Stand-in for the Unity engine: the namespace UnityEngine.UI, which FpsCounter.cs imports without using any of its types.
namespace UnityEngine.UI
{
	static class NamespaceMarker { }
}
