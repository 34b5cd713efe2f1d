// Stand-in for Silverlight namespaces the phone files name in using directives but take no type
// from: System.Windows.Ink, System.Windows.Documents and System.Windows.Resources.
namespace System.Windows.Ink
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Documents
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Windows.Resources
{
    internal static class NamespaceMarker
    {
    }
}
