// Stand-in for Unity's UnityEngine 2D colliders (no physics), not the real engine.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class PolygonCollider2D : Collider2D
    {
    }
}
