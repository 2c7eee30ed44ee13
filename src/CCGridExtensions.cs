using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The layout of a grid of items: padding, cell size and spacing.
/// </summary>
public class GridInfo
{
    public RectOffset padding;
    public Vector2 cellSize;
    public Vector2 spacing;
}

public static class CCGridExtensions
{
    /// <summary>Applies the info to the grid; callable as grid.SetInfo(info) or CCGridExtensions.SetInfo(grid, info).</summary>
    public static void SetInfo(this GridLayoutGroup grid, GridInfo info)
    {
        grid.padding = info.padding;
        grid.cellSize = info.cellSize;
        grid.spacing = info.spacing;
    }
}
