// Stand-in for the Dialogue Editor package (namespace DialogueEditor): src imports the namespace and uses nothing from it.
namespace DialogueEditor
{
    // A namespace with no type in it does not exist for `using`; this empty class makes it exist.
    internal static class NamespaceMarker
    {
    }
}
