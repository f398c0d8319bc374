using System;

/// <summary>
/// The fog grid of one map: width x height cells stored row by row (index = y * width + x),
/// true where the player has uncovered the map. Cell (0, 0) is the map's bottom-left corner.
/// </summary>
[Serializable]
public class FogOfWarData
{
    public int width;
    public int height;
    public bool[] revealed;

    public FogOfWarData(int width, int height)
    {
        this.width = width;
        this.height = height;
        revealed = new bool[width * height];
    }

    public bool IsRevealed(int x, int y)
    {
        return IsInside(x, y) && revealed[y * width + x];
    }

    /// <summary>
    /// Uncovers one cell; returns true if it was still covered. Cells outside the grid are ignored.
    /// </summary>
    public bool Reveal(int x, int y)
    {
        if (!IsInside(x, y) || revealed[y * width + x])
        {
            return false;
        }
        revealed[y * width + x] = true;
        return true;
    }

    private bool IsInside(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height;
    }
}
