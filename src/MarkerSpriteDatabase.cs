/*
 * Maps sprite names to sprites and back for saved marker data, using two parallel arrays in which
 * the same index pairs a sprite with its name. Both lookups scan in order, return the first match,
 * and give null when nothing matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMapDatabase", menuName = "Maps/SpriteDatabase")]
public class MarkerSpriteDatabase : ScriptableObject
{
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private string[] spriteNames;
    public Sprite GetSprite(string spriteName)
    {
        for (int i = 0; i < spriteNames.Length; i++)
        {
            if (spriteName.Equals(spriteNames[i]))
            {
                return sprites[i];
            }
        }
        return null;
    }
    public string GetSpriteName(Sprite sprite)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprite == sprites[i])
            {
                return spriteNames[i];
            }
        }
        return null;
    }
}
