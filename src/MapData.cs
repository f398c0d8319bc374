/*
 * Asset for one map: its name, minimap texture, water heightmap, world extents, background color
 * and scene id, filled by MapGenerator and read by MapLoader.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "NewMapData", menuName = "Maps/MapData")]
public class MapData : ScriptableObject
{
    public String mapName;
    public UnityEngine.Localization.LocalizedString mapNamelocalstring;
    public Texture2D mapTexture;   // 地图的贴图
    public Texture2D HeightMapTexture; // 海面高度图

    public Vector2 worldMin;       // 世界坐标最小值（左下角）
    public Vector2 worldMax;       // 世界坐标最大值（右上角）
    public Color BackGroundColor;

    public int SceneID;
}
