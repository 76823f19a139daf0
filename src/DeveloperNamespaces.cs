// AssetFileManager.cs and ObbDownloader.cs import these two namespaces but use none of their types;
// C# only knows a namespace that holds a type, so each gets an empty marker.
namespace Developer.Data
{
	static class NamespaceMarker { }
}

namespace Developer.Platform
{
	static class NamespaceMarker { }
}
