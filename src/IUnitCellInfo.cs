using UnityEngine;

// What a tooltip cell shows.
public interface IUnitCellInfo
{
    string Name { get; }
    string Description { get; }
    Sprite Sprite { get; }
}
