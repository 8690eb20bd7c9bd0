/*
 * Handles mouse drags on blocks during the main game. On press, a raycast picks a registered
 * block. If that block can move, it is remembered and a click sound plays. Candidate blank and
 * front targets are also snapshotted through RayGetGo. While the button is held, each frame
 * raycasts for a target. A blank target triggers OnCanMove or OnSideMove, and another front block
 * triggers an oblique or swap move. Each action is first reported to GamePrompt, and in editor
 * mode it is recorded in LevelEditor. Only one action is allowed per press; releasing the button
 * resets the gesture.
 */
using System.Collections.Generic;
using UnityEngine;
using MivoVik;

public class GameRoot : MonoBehaviour {


   public static GameRoot Instance = null;
   public GameObject mainCanvas;

    public bool IsCubeStop = false;
	GameObject goClick;
	bool IsClicking = false;

	List<GameObject> BeginBlankGo = new List<GameObject>();
	List<GameObject> BeginFrontGo = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }
    public void OnPlayMainGame(int level)
    {

    }

    public void OnOverMainGame()
    {
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }
		

    void Update()
    {
		if (!UserData.Instance.IsMainGameStart)
			return;


		if (Input.GetMouseButtonDown (0)) {
			Ray mouseRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (mouseRay, out hit)) {
				GameObject temp = hit.collider.gameObject;
				// The target snapshots are taken even for an eNoMove block, but then IsCubeStop
				// stays false and the hold branch does nothing.
				if (GameData.Instance.mDicGoGameItem.ContainsKey (temp)) {
					if (GameData.Instance.mDicGoGameItem [temp].mEItemType != EItemType.eNoMove) {
						goClick = temp;
						IsCubeStop = true;
						IsClicking = true;
						//声音
						SoundController.instance.onBtnAudioPlay (0);
					}
					BeginBlankGo.Clear ();
					BeginFrontGo.Clear ();
					BeginBlankGo = new List<GameObject> ();
					BeginFrontGo = new List<GameObject> ();
					BeginBlankGo = Singleton<RayGetGo>.Instance.GetBeginBlankGo ();
					BeginFrontGo = Singleton<RayGetGo>.Instance.GetBeginFrontGo ();
				}
			}
		}

		// Both flags are needed, and IsClicking is cleared after the first action, so one press
		// performs at most one move.
		if (Input.GetMouseButton (0) && IsCubeStop && IsClicking) {
			Ray mouseRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (mouseRay, out hit)) {
				GameObject temp = hit.collider.gameObject;
				// On a blank target only eCanMove and eSideMove blocks act, yet the gesture still
				// ends for any other type.
				if (BeginBlankGo.Contains (temp)) {
					if (GameData.Instance.mDicGoGameItem [goClick].mEItemType == EItemType.eCanMove) {
						if (GamePrompt.Instance.IsMovePrompt (goClick, temp)) {
							Debug.Log ("dui");
						}
						// In editor mode the names are recorded before the move and the prompt
						// entry is written after it.
						if (GameData.Instance.IsGameEditor) {
							LevelEditor.Instance.mBeginName = goClick.name;
							LevelEditor.Instance.mEndName = temp.name;
						}
						Singleton<ItemFeatures>.Instance.OnCanMove (goClick, temp);
						if (GameData.Instance.IsGameEditor){
							LevelEditor.Instance.SetPromptC (goClick.name);
						}
					} else if (GameData.Instance.mDicGoGameItem [goClick].mEItemType == EItemType.eSideMove) {
						if (GamePrompt.Instance.IsMovePrompt (goClick, temp)) {
						}
						if (GameData.Instance.IsGameEditor) {
							LevelEditor.Instance.mBeginName = goClick.name;
							LevelEditor.Instance.mEndName = temp.name;
						}
						Singleton<ItemFeatures>.Instance.OnSideMove (goClick, temp);
						if (GameData.Instance.IsGameEditor){
							LevelEditor.Instance.SetPromptC (goClick.name);
						}
					}
					IsClicking = false;
				} else if (temp != goClick && BeginFrontGo.Contains (temp)) {
					if (GamePrompt.Instance.IsMovePrompt (goClick, temp)) {
						Debug.Log ("dui");
					}
					// The prompt check runs before this test, so a drop on an eNoMove block can
					// still advance or end the tutorial.
					if (GameData.Instance.mDicGoGameItem [temp].mEItemType != EItemType.eNoMove) {
						Debug.Log ("交换" + GameData.Instance.mDicGoGameItem [goClick].mEItemType);
						if (GameData.Instance.IsGameEditor) {
							LevelEditor.Instance.mBeginName = goClick.name;
							LevelEditor.Instance.mEndName = temp.name;
						}
						// If either block is eObliqueMove, the oblique move is used. Both calls
						// pass the target first and the pressed block second.
						if (GameData.Instance.mDicGoGameItem [temp].mEItemType == EItemType.eObliqueMove || GameData.Instance.mDicGoGameItem [goClick].mEItemType == EItemType.eObliqueMove) {
							Singleton<ItemFeatures>.Instance.OnObliqueMove (temp, goClick);
						} else {
							Singleton<ItemFeatures>.Instance.OnSwapMove (temp, goClick);
						}
						if (GameData.Instance.IsGameEditor){
							LevelEditor.Instance.SetPromptC (goClick.name);
						}
					}
					IsClicking = false;
				}
			} 
		}

		// Release clears the selection so the next press starts fresh.
		if (Input.GetMouseButtonUp(0))
		{
			IsCubeStop = false;
			IsClicking = false;
			goClick = null;
		}
    }


}
