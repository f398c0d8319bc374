// Stand-in for the Unity.VisualScripting namespace: the game imports it but takes nothing from it, so it only has to exist.
namespace Unity.VisualScripting
{
    internal static class NamespacePlaceholder { }
}
