/*
 * Grid cell record for path search, where fCost sums gCost and hCost.
 */
using UnityEngine;

public class Node
{

    public Vector3Int position;
    public bool walkable;
    public int gCost;
    public int hCost;
    public int fCost => gCost + hCost;
    public Node parent;


}
