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
        this.width = Math.Max(0, width);
        this.height = Math.Max(0, height);
        revealed = new bool[this.width * this.height];
    }

    public bool IsRevealed(int x, int y)
    {
        if (!IsInside(x, y))
        {
            return false;
        }
        EnsureCells();
        return revealed[y * width + x];
    }

    /// <summary>
    /// Uncovers one cell; returns true if it was still covered. Cells outside the grid are ignored.
    /// </summary>
    public bool Reveal(int x, int y)
    {
        if (!IsInside(x, y))
        {
            return false;
        }
        EnsureCells();

        int index = y * width + x;
        if (revealed[index])
        {
            return false;
        }
        revealed[index] = true;
        return true;
    }

    public bool IsInside(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    // A save written with another grid size (or none) starts covered again rather than throwing.
    private void EnsureCells()
    {
        if (revealed == null || revealed.Length != width * height)
        {
            revealed = new bool[width * height];
        }
    }
}
