// Stand-in for the UnityEngine.InputSystem.LowLevel namespace: the game imports it but takes nothing from it, so it only has to exist.
namespace UnityEngine.InputSystem.LowLevel
{
    internal static class NamespacePlaceholder { }
}
