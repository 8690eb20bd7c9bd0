/*
 * Runs a step-by-step tutorial from GameData.Instance.mDicPrompt, which is keyed from 1 and holds
 * string arrays tagged "R" (a direction step) or "C" (a move between two named cells). Enter
 * subscribes InitPrompt and ClearPrompt to the play and close events. InitPrompt resets state and
 * shows the first step's marker. Input code then reports each action through IsKeepPrompt or
 * IsMovePrompt. A matching action advances currentPrompt and shows the next marker, and passing
 * the last entry clears everything. A wrong action clears the tutorial, shows reminder "LG_012"
 * and broadcasts eGame_NoPrompt_Show.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// game prompt.
/// </summary>
public class GamePrompt : MivoVik.Singleton <GamePrompt>
{

	GameObject mBeginPrompt = null;
	GameObject mEndPrompt = null;
	GameObject mGoHand = null;
	private Transform mainCanvas;
	GameObject mleftPrompt;
	GameObject mrightPrompt;
	GameObject mupPrompt;
	GameObject mdownPrompt;
	GameObject goCurrentPosPrompt;
	private string mEndName;
	private int currentPrompt = 1;
	private Transform mRoot;
	bool IsStartPrompt;
	public GamePrompt(){
		// The canvas is looked up once, when Instance is first built, so an object named
		// "MainCanvas" must already exist in the scene at that moment.
		mainCanvas = GameObject.Find ("MainCanvas").transform;
	}
	public void Enter(){
		EventCenter.AddListener(EGameEvent.eGame_Prompt_Play,InitPrompt);
		EventCenter.AddListener(EGameEvent.eGame_Prompt_Colse,ClearPrompt);
	}
	public void Exit(){
		EventCenter.RemoveListener(EGameEvent.eGame_Prompt_Play,InitPrompt);
		EventCenter.RemoveListener(EGameEvent.eGame_Prompt_Colse,ClearPrompt);
	}
	public void InitPrompt(){
		// ClearPrompt destroys markers left from an earlier run and sets IsStartPrompt to false,
		// so the checks ignore input until the first step has been shown.
		ClearPrompt ();
		// Must be set before NextPrompt, because "C" markers are parented to this root. Its value
		// comes from GameSetItem.InitDicWorldPos.
		mRoot = GameSetItem.Instance.mBeginRoot;
		// GetPosPrompt instantiates these four prefabs, so they have to be loaded before any "R"
		// step is shown.
		mleftPrompt = Resources.Load("Prompt/leftPrompt") as GameObject;
		mrightPrompt = Resources.Load("Prompt/rightPrompt") as GameObject;
		mupPrompt = Resources.Load("Prompt/upPrompt") as GameObject;
		mdownPrompt = Resources.Load("Prompt/downPrompt") as GameObject;
		currentPrompt = 1;
		NextPrompt ();
		IsStartPrompt = true;
	}
	/// <summary>
	/// 是否是能滑动的提示
	/// </summary>
	/// <returns><c>true</c> if this instance is keep prompt the specified mKeepDirection; otherwise, <c>false</c>.</returns>
	/// <param name="mKeepDirection">M keep direction.</param>
	public bool IsKeepPrompt(int mKeepDirection){
		if (!IsStartPrompt) {
			return false;
		}
		if (GameData.Instance.mDicPrompt == null) {
			return false;
		}
		// Only "R" steps are judged here. Element 1 goes through int.Parse, so a non-numeric entry
		// throws FormatException.
		if (GameData.Instance.mDicPrompt.ContainsKey(currentPrompt) && GameData.Instance.mDicPrompt[currentPrompt][0] == "R") {
			int step = int.Parse (GameData.Instance.mDicPrompt [currentPrompt][1]);
			// The direction must equal the stored value exactly; GetPosPrompt shows the four
			// values -1, 1, 10 and -10.
			if (step == mKeepDirection) {
				currentPrompt++;
				mKeepDirection = 0;
				// With 3 entries, a correct action on step 3 makes currentPrompt 4, which is
				// greater than 3. The tutorial is then cleared and false is returned, so the last
				// correct action reports false.
				if (currentPrompt > GameData.Instance.mDicPrompt.Count) {
					OnCompletePrompt ();
					return false;
				}
				NextPrompt ();
				return true;
			} else if (mKeepDirection == 2) {
				if (step == 1) {
				}
			} else if (mKeepDirection != 0) {
				ClearPrompt ();
				Remind.Instance.onRemindShow ("LG_012");
				EventCenter.Broadcast(EGameEvent.eGame_NoPrompt_Show);
			}
		}
		return false;
	}
	/// <summary>
	/// 是否是能移动的提示
	/// </summary>
	/// <returns><c>true</c> if this instance is move prompt the specified goBegin goEnd; otherwise, <c>false</c>.</returns>
	/// <param name="goBegin">Begin.</param>
	/// <param name="goEnd">End.</param>
	public bool IsMovePrompt(GameObject goBegin,GameObject goEnd){
		if (!IsStartPrompt) {
			return false;
		}
		// Only "C" steps are judged here. The entry is indexed directly, so currentPrompt must be
		// a key in the dictionary.
		if (GameData.Instance.mDicPrompt [currentPrompt] [0] == "C") {
			
			// The first accepted form starts from the end marker's cell and drops on a non-"Blank"
			// object whose name is the begin marker's cell.
			if (goEnd.tag != "Blank" && goBegin.name == mEndPrompt.name) {
				if (goEnd.name == mBeginPrompt.name) {
					currentPrompt ++;
					if (currentPrompt > GameData.Instance.mDicPrompt.Count) {
						OnCompletePrompt ();
						return false;
					}
					NextPrompt ();
					return true;
				} else {
					Remind.Instance.onRemindShow ("LG_012");
					EventCenter.Broadcast(EGameEvent.eGame_NoPrompt_Show);
					ClearPrompt ();
					return false;
				}
			} else if (goBegin.name == mBeginPrompt.name) {
				if (goEnd.name == mEndName) {
					currentPrompt ++;
					if (currentPrompt > GameData.Instance.mDicPrompt.Count) {
						OnCompletePrompt ();
						return false;
					}
					NextPrompt ();
					return true;
				} else {
					Debug.Log ("no");
					Remind.Instance.onRemindShow ("LG_012");
					EventCenter.Broadcast(EGameEvent.eGame_NoPrompt_Show);
					ClearPrompt ();
					return false;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 下一个提示
	/// </summary>
	void NextPrompt(){
		// The previous step's markers are destroyed first, so only one step is visible at a time.
		onDestroyPrompt ();
		// Past the last entry, or on a missing key, nothing new is shown.
		if (currentPrompt > GameData.Instance.mDicPrompt.Count) {
			return;
		}
		if (!GameData.Instance.mDicPrompt.ContainsKey(currentPrompt)) {
			return;
		}
		if (GameData.Instance.mDicPrompt [currentPrompt] [0] == "R") {
			int keep = int.Parse (GameData.Instance.mDicPrompt [currentPrompt] [1]);
			goCurrentPosPrompt = GetPosPrompt (keep);
		} else if (GameData.Instance.mDicPrompt [currentPrompt] [0] == "C") {
			
			mBeginPrompt = CreateObject.AddChild (mRoot.gameObject, Resources.Load("Prompt/beginPrompt") as GameObject);
			mEndPrompt = CreateObject.AddChild (mRoot.gameObject, Resources.Load("Prompt/endPrompt") as GameObject);
			mGoHand = CreateObject.AddChild (mainCanvas.gameObject,Resources.Load("Prompt/gohand") as GameObject);
			// The entry is read as "begin-endName+endMarker". For example, "1_1_1-1_2_1+1_2_1"
			// gives begin "1_1_1", mEndName "1_2_1" and end marker "1_2_1".
			string[] poss = GameData.Instance.mDicPrompt [currentPrompt] [1].Split ('-');


			mBeginPrompt.name = poss [0];
			string[] end = poss [1].Split ('+');
			mEndName = end [0];
			mEndPrompt.name = end [1];
			// The marker names are looked up in mDicItemPos, so they must be grid keys of the form
			// "i_j_k", or the lookup throws.
			mBeginPrompt.transform.localPosition = GameSetItem.Instance.mDicItemPos [mBeginPrompt.name];
			mEndPrompt.transform.localPosition = GameSetItem.Instance.mDicItemPos [mEndPrompt.name];
			// Marker world positions are converted into canvas-local space, so the hand tween on
			// the canvas runs from the begin marker to the end marker.
			Vector3 begin = mainCanvas.transform.InverseTransformPoint (mBeginPrompt.transform.position);
			Vector3 end1 = mainCanvas.transform.InverseTransformPoint (mEndPrompt.transform.position);
			GameTween.Instance.onPromptGoHand (begin, end1, mGoHand.transform);

		}

	}

	/// <summary>
	/// Destroys all four marker objects but leaves the fields referencing them; ClearPrompt nulls
	/// two of them afterwards.
	/// </summary>
	void onDestroyPrompt(){
		if (goCurrentPosPrompt != null) {
			Object.Destroy (goCurrentPosPrompt);
		}
		if (mBeginPrompt != null) {
			Object.Destroy (mBeginPrompt);
		}
		if (mEndPrompt != null) {
			Object.Destroy (mEndPrompt);
		}
		if (mGoHand != null) {
			Object.Destroy (mGoHand);
		}
	}
	/// <summary>
	/// 移动提示，滑动
	/// </summary>
	/// <returns>The position prompt.</returns>
	/// <param name="keep">Keep.</param>
	GameObject GetPosPrompt(int keep){
		GameObject obj = null;
		// Maps -1, 1, 10 and -10 to the left, right, up and down prefabs. Any other value creates
		// nothing, skips the tween and returns null.
		switch (keep) { 
		case -1:
			obj = CreateObject.AddChild (mainCanvas.gameObject,mleftPrompt);
			break;
		case 1:
			obj = CreateObject.AddChild (mainCanvas.gameObject,mrightPrompt);
			break;
		case 10:
			obj = CreateObject.AddChild (mainCanvas.gameObject,mupPrompt);
			break;
		case -10:
			obj = CreateObject.AddChild (mainCanvas.gameObject,mdownPrompt);
			break;
		}
		if (obj != null) {
			GameTween.Instance.onPromptMove (obj.transform);
		}
		return obj;
	}
	/// <summary>
	/// 提示完成
	/// </summary>
	void OnCompletePrompt(){
		ClearPrompt ();
	}
	/// <summary>
	/// 清除提示
	/// </summary>
	void ClearPrompt(){
		// Resetting the index means the next InitPrompt starts again at entry 1. The same method
		// also handles the close event.
		IsStartPrompt = false;
		currentPrompt = 1;
		mEndName = string.Empty;
		if (mBeginPrompt != null) {
			Object.Destroy (mBeginPrompt);
			mBeginPrompt = null;
		}
		if (mEndPrompt != null) {
			Object.Destroy (mEndPrompt);
			mEndPrompt = null;
		}
		onDestroyPrompt ();
	}
}
