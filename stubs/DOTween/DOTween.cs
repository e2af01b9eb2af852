// Stand-in for the DOTween package (namespace DG.Tweening): src imports the namespace and uses nothing from it.
namespace DG.Tweening
{
    // A namespace with no type in it does not exist for `using`; this empty class makes it exist.
    internal static class NamespaceMarker
    {
    }
}
