// Stand-in for TwinCAT.Ads: the namespaces TwinCAT.Ads.TypeSystem and TwinCAT.TypeSystem, which the
// add-ins import but take no type from. A namespace exists in an assembly only through a type in it.
namespace TwinCAT.Ads.TypeSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace TwinCAT.TypeSystem
{
    internal static class NamespaceMarker
    {
    }
}
