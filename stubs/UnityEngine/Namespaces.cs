// Stands in for engine namespaces that project files import but take nothing from
// (UnityEngine.Events, UnityEngine.UI, UnityEngine.Profiling, UnityEngine.Assertions). A plain
// stand-in: a namespace exists only with a type in it, so each holds one internal marker, which
// the project's files cannot see.
namespace UnityEngine.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Profiling
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker
    {
    }
}
