using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 魔方块模型: one block of a cube, its cell name "x_y_z", type, colour key, place and material.
/// </summary>
public class GameItem {
    public string mName;
    public EItemType mEItemType;
    public string mColor;
    public Vector3 mScale;
    public Vector3 mPosition;
    public Vector3 mWorldPosition;
    public Material mMaterial;

    /// <summary>
    /// A start block: its material also shows the type's texture and is kept in mBeginMaterial.
    /// </summary>
    public GameItem(string name, string type, string color) : this(name, color) {
        mEItemType = (EItemType)int.Parse(type);
        mMaterial.mainTexture = Resources.Load("CubePng/" + (int)mEItemType) as Texture;
        if (GameData.Instance.mBeginMaterial == null) {
            GameData.Instance.mBeginMaterial = new List<Material>();
        }
        GameData.Instance.mBeginMaterial.Add(mMaterial);
    }

    /// <summary>
    /// A target block on the current level's grid.
    /// </summary>
    public GameItem(string name, string color) : this(name, color, GameSetItem.Instance) {
    }

    /// <summary>
    /// A target block of another level, placed on a grid of its own column count so the current
    /// level's grid is left alone.
    /// </summary>
    public GameItem(string name, string color, int columns) : this(name, color, new GameSetItem(columns)) {
    }

    private GameItem(string name, string color, GameSetItem grid) {
        mName = name;
        mColor = color;
        mScale = grid.mScale;
        mPosition = grid.mDicItemPos[name];
        mMaterial = new Material(Shader.Find("Standard"));
        mMaterial.color = GameData.Instance.mDicColor[color];
    }

    public void SetNamePos(string name, Vector3 position) {
        mName = name;
        mPosition = position;
    }
}
