/*
 * Checks whether the board matches the level goal by comparing block colors per grid position.
 * Init, triggered by eGame_Results_Init, fetches the goal's front blocks through RayGetGo and
 * builds dicResults, mapping a position prefix to a color. IsResults fetches the player's current
 * front blocks and maps each world position back to a grid key through GameSetItem.mDicWorldPos.
 * It builds the same kind of table and broadcasts eGame_Results_Correct when every entry matches.
 * Clear destroys the blocks last fetched by IsResults.
 */
using MivoVik;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// game results.
/// </summary>
public class GameResults
{
    /// <summary>
    /// The single instance is created on first access.
    /// </summary>
    public static GameResults Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameResults();
            }
            return instance;
        }
    }
	List<GameObject> goBegins = new List<GameObject> ();
	List<GameObject> goResults = new List<GameObject> ();
	Dictionary<string,string> dicResults = new Dictionary<string, string> ();
    static GameResults instance = null;
	public void Enter (){
		EventCenter.AddListener (EGameEvent.eGame_Results_Init, Init);
	}

	public void Exit(){
		EventCenter.RemoveListener (EGameEvent.eGame_Results_Init, Init);
	}
	/// <summary>
	/// 初始获取目标Go.
	/// </summary>
	public void Init(){
		if (goBegins != null) {
			goBegins.Clear ();
		}
		goBegins = new List<GameObject>();

		if (goResults != null) {
			goResults.Clear ();
		}
		goResults = new List<GameObject>();
		goResults = Singleton<RayGetGo>.Instance.GetResultsFrontGo();
		OnGetDicResults ();
	}

	public void Clear()
	{
		while (goBegins.Count > 0)
		{
			GameObject removeGameObject = goBegins [0];
			UnityEngine.Object.Destroy (removeGameObject);
			goBegins.RemoveAt (0);
		}
	}
	void OnGetDicResults(){
		dicResults = new Dictionary<string, string> ();
		foreach (var item in goResults) {
			string color = GameData.Instance.mDicResultGameItem[item.name].mColor;
			// The key is the first three characters of the name; "1_2_3" gives "1_2". A duplicate
			// prefix makes Add throw, and so does a name shorter than three characters.
			string numpos = item.name.Substring (0, 3);
			dicResults.Add (numpos, color);
		}
	}
	/// <summary>
	/// 结果判断
	/// </summary>
	public void IsResults(){
		
		goBegins = Singleton<RayGetGo>.Instance.GetBeginFrontGo();
		int goBeginNum = goBegins.Count;
		int goResNum = goResults.Count;
		// Nothing is decided unless both sides have the same, nonzero number of blocks.
		if (goBeginNum != goResNum || goBeginNum == 0) {
			return;
		}
		Dictionary<string,string> dicBegins = new Dictionary<string, string> ();
		int isGetResult = 0;
		for (int i = 0; i < goBegins.Count; i++) {
			// A block whose position string is not in the world-position table aborts the check
			// with no result.
			if (!GameSetItem.Instance.mDicWorldPos.ContainsKey(goBegins[i].transform.position.ToString())) {
				return;
			}
			string key = GameSetItem.Instance.mDicWorldPos[goBegins[i].transform.position.ToString()];
			// Keeps the block's name length minus 2 characters of the grid key. For a
			// five-character name, key "1_2_3" becomes "1_2", which matches the prefix format used
			// by OnGetDicResults.
			string key1 = key.Substring(0, goBegins[i].name.Length - 2);

			string color = GameData.Instance.mDicGoGameItem[goBegins[i]].mColor;
			dicBegins.Add(key1, color);
		}
		// Keys are unique on both sides, so each begin entry matches at most once. A count equal
		// to dicBegins.Count means every position has the expected color.
		foreach (var item1 in dicBegins) {
			
			foreach (var item in dicResults) {
				if (item1.Key == item.Key && item1.Value == item.Value ) {
					isGetResult++;
				}
			}
		}


		if (isGetResult == dicBegins.Count)
		{
			Debug.Log ("结果正确，完成关卡" + UserData.Instance.mCurrentPlayLevel);
			EventCenter.Broadcast (EGameEvent.eGame_Results_Correct);
		}
	}
}
