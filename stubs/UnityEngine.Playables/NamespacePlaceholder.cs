// Stand-in for the UnityEngine.Playables namespace: the game imports it but takes nothing from it, so it only has to exist.
namespace UnityEngine.Playables
{
    internal static class NamespacePlaceholder { }
}
