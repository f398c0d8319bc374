// Ground kind of a tile, e.g. for footstep sounds.
public enum FloorType
{
    Grass,
    Stone,
    Wood,
    Water
}
