// Stand-in for the Final IK package (namespace RootMotion.FinalIK): src imports the namespace and uses nothing from it.
namespace RootMotion.FinalIK
{
    // A namespace with no type in it does not exist for `using`; this empty class makes it exist.
    internal static class NamespaceMarker
    {
    }
}
