// Stand-in for Unity namespaces that src/ imports but takes no type from: UnityEngine.PlayerLoop,
// UnityEngine.UIElements, UnityEngine.Internal, UnityEngine.Serialization, UnityEngine.AI and
// Unity.Jobs.LowLevel.Unsafe (the Unity engine is not available here).
// A namespace with no type in it does not exist for another assembly, so `using X;` would fail
// (CS0234); each holds one internal placeholder type that nothing uses.

namespace UnityEngine.PlayerLoop
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.UIElements
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Internal
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}

// src/ (Fridge.cs, ObjectManager.cs) imports UnityEngine.AI but uses no NavMesh type.
namespace UnityEngine.AI
{
    internal static class NamespaceMarker { }
}

namespace Unity.Jobs.LowLevel.Unsafe
{
    internal static class NamespaceMarker { }
}
