/*
 * Holds the board's grid geometry and per-size scale values in a lazily created singleton. At
 * construction mDicItemPos maps keys "i_j_k" to local positions for an N×N×N grid centered on the
 * origin. N is the editor page count in editor mode, or eColumns otherwise. InitDicWorldPos then
 * maps rounded world-position strings back to those keys and stores the board root, which
 * GamePrompt and GameResults read. New and OnUpdateGameSetItem drop the instance so the next
 * access rebuilds it for the current size.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// game set item.
/// </summary>
public class GameSetItem {

    public static GameSetItem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSetItem();
            }
            return instance;
        }
    }
    static GameSetItem instance = null;
    //子元素的坐标,hash表
	public Dictionary<string,Vector3> mDicItemPos{ get; private set; }
	/// <summary>
	/// wold坐标映射 hash表
	/// </summary>
	public Dictionary<string,string> mDicWorldPos{ get; private set;}
    public Transform mBeginRoot{ get; private set; }
	/// <summary>
	/// 列数
	/// </summary>
	public int mItemColumns{get{ return (int)GameData.Instance.eColumns;}}

	/// <summary>
	/// 移动速度
	/// </summary>
	/// <value>The m move speed.</value>
	public float mMoveSpeed{get{ return  0.6f;}}

	/// <summary>
	/// 父缩放比例
	/// </summary>
	/// <value>The item scale.</value>
	public Vector3 mParentScale
	{
		// Column counts other than three, four or five fall back to Vector3.one. Five columns has
		// a separate value when IsIphoneX is set.
		get
		{
			Vector3 tempScale = Vector3.one;

			if (GameData.Instance.eColumns == EColumns.eThree) {
				tempScale = new Vector3 (0.23f, 0.23f, 0.23f);
			} else if (GameData.Instance.eColumns == EColumns.eFour) {
				tempScale = new Vector3 (0.215f, 0.215f, 0.215f);
			} else if (GameData.Instance.eColumns == EColumns.eFive) {
				if (UserData.Instance.IsIphoneX) {
					tempScale = new Vector3 (0.18f, 0.18f, 0.18f);
				} else {
					tempScale = new Vector3 (0.2f, 0.2f, 0.2f);
				}
			}
			return tempScale;
		}
	}

	public Vector3 mBeginKuangScale{
		get{
			Vector3 tempScale = Vector3.one;
			if (GameData.Instance.eColumns == EColumns.eThree) {
				tempScale = new Vector3 (0.24f, 0.24f, 0.24f);
			} else if (GameData.Instance.eColumns == EColumns.eFour) {
				tempScale = new Vector3 (0.3f, 0.3f, 0.3f);
			} else if (GameData.Instance.eColumns == EColumns.eFive) {
				if (UserData.Instance.IsIphoneX) {
					tempScale = new Vector3 (0.31f, 0.31f, 0.31f);
				} else {
					tempScale = new Vector3 (0.35f, 0.35f, 0.35f);
				}
			}
			return tempScale;
		}
	}

	public Vector3 mResultsKuangScale{
		get{
			Vector3 tempScale = Vector3.one;
			if (GameData.Instance.eColumns == EColumns.eThree) {
				tempScale = new Vector3 (1.05f, 1.05f, 1.05f);
			} else if (GameData.Instance.eColumns == EColumns.eFour) {
				tempScale = new Vector3 (1.45f, 1.45f, 1.45f);
			} else if (GameData.Instance.eColumns == EColumns.eFive) {
				tempScale = new Vector3 (1.7f, 1.7f, 1.7f);
			}
			return tempScale;
		}
	}

	public Vector3 mHomeCubeScale{
		get{
			Vector3 tempScale = Vector3.one;
			if (GameData.Instance.eColumns == EColumns.eThree) {
				tempScale = new Vector3 (1f, 1f, 1f);
			} else if (GameData.Instance.eColumns == EColumns.eFour) {
				tempScale = new Vector3 (0.75f, 0.75f, 0.75f);
			} else if (GameData.Instance.eColumns == EColumns.eFive) {
				tempScale = new Vector3 (0.6f, 0.6f, 0.6f);
			}
			return tempScale;

		}
	}

	/// <summary>
	/// 自动生成的开始方块框选大小
	/// </summary>
	/// <value>The item scale.</value>
	public Vector3 mStartKuangScale
	{
		get
		{
			return new Vector3 (1.05f, 1.05f, 1.05f);
		}
	}
	/// <summary>
	/// 创建出来的方块大小
	/// </summary>
	/// <value>The item scale.</value>
	public Vector3 mScale
	{
		get
		{
			return new Vector3 (1f,1f,1f);

		}
	}

	/// <summary>
	/// 获取hash表
	/// </summary>
	/// <param name="mCountPage">Mount page.</param>
	Dictionary<string,Vector3> getDicPos(int mCountPage)
	{
		
		Dictionary<string,Vector3> dicPos = new Dictionary<string, Vector3> ();
		for (int index1 = 1; index1 <= mCountPage; index1++) {
			for (int index2 = 1; index2 <= mCountPage; index2++) {
				for (int index3 = 1; index3 <= mCountPage; index3++) {
					string item = index1 + "_" + index2 + "_" + index3;
					// For N = 3, startPos = -1.5 - 0.5 = -2, so indices 1 to 3 give coordinates
					// -1, 0 and 1. For N = 4, startPos = -2.5, giving -1.5, -0.5, 0.5 and 1.5.
					float startPos = mCountPage * (-0.5f)-0.5f;
					Vector3 posItem = new Vector3 (index1 + startPos, index2 + startPos, index3 + startPos);

					dicPos.Add (item, posItem);
				}
			} 
		}
		return dicPos;
	}
	/// <summary>
	/// 初始化世界坐标映射hash表
	/// </summary>
	Dictionary<string,string> getDicWorldPos(Transform mRoot){
		Dictionary<string,string> temp = new Dictionary<string, string> ();
		foreach (var item in mDicItemPos) {
			
			// The world point is rounded with getKeepDecimals before ToString, so lookups only
			// match strings built in the same format. Two cells rounding to the same point make
			// Add throw.
			Vector3 keyPos = CreateObject.getKeepDecimals(mRoot.TransformPoint (item.Value));
			temp.Add(keyPos.ToString(),item.Key);
		}
		return temp;
	}
	/// <summary>
	/// 重新生成GameSetItem
	/// </summary>
    public void New()
    {
       
        // Only the static reference is dropped; code still holding the old object keeps using its
        // old tables until it reads Instance again.
        instance = null;
    }


	/// <summary>
	/// Has the same effect as New.
	/// </summary>
	public void OnUpdateGameSetItem(){
		if (instance != null) {
			instance = null;
		}
	}


	public GameSetItem()
	{
		// The default of 3 is overwritten in both branches.
		int mCountPage = 3;
		if (GameData.Instance.IsGameEditor) {
			mCountPage = (int)LevelEditor.Instance.pageCout;
		} else {
			mCountPage = (int)GameData.Instance.eColumns;
		}

		mDicItemPos = getDicPos (mCountPage);
	}

	/// <summary>
	/// Builds a grid of the given size without reading GameData or LevelEditor, and does not
	/// register itself as Instance.
	/// </summary>
	public GameSetItem(int mCountPage)
	{
		mDicItemPos = getDicPos (mCountPage);
	}

	/// <summary>
	/// 保存开始游戏场景根节点
	/// </summary>
	/// <param name="mParent">M parent.</param>
	public void InitDicWorldPos(Transform mParent){
		// Must be called before mDicWorldPos or mBeginRoot is read. A rebuilt instance starts
		// without them until this is called again.
		mDicWorldPos = getDicWorldPos (mParent);
		mBeginRoot = mParent;
	}
}
