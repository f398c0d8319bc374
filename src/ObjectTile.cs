/*
 * Holds one sprite reference, SpriteOnMinimap, set in the inspector.
 */
using UnityEngine;

public class ObjectTile : MonoBehaviour
{
    public Sprite SpriteOnMinimap;
}
