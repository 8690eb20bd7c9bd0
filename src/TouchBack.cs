/*
 * Snaps trans_play toward a resting orientation after a drag. OnMoveBack measures each child of
 * touchbackPos from the camera's starting position. It tweens a 0.3 second turn based on the
 * farthest point for horizontal drags or the nearest for vertical ones. A coroutine then switches
 * the camera back, clears IsBacking and checks results.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 向前滚动(向估计位置滚动
/// </summary>
public class TouchBack : MonoBehaviour {

    public static TouchBack Instance = null;

    public Transform trans_play;

    /// <summary>
    /// 是否回弹中
    /// </summary>
    public bool IsBacking = false;

    /// <summary>
    /// 原点，或者单独设置旋转目标点
    /// </summary>
    Vector3 mZero;
    /// <summary>
    /// 各坐标点的距离
    /// </summary>
    float[] mDcList;
    /// <summary>
    /// 各坐标点的Vector3
    /// </summary>
    Vector3[] vecList;
    Quaternion quaternion;
    Transform tranBackPos;
    Tweener tweener;
    /// <summary>
    /// 离视角最近的那条边的位置
    /// </summary>
    Vector3 mpos;

    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start() {
        tranBackPos = trans_play.Find("touchbackPos");
        // The arrays are sized once here, so the child count of touchbackPos must not change after
        // Start.
        vecList = new Vector3[tranBackPos.childCount];
        mDcList = new float[tranBackPos.childCount];
        // Captured once, so later camera moves do not shift the reference point.
        mZero = Camera.main.transform.position;
    }

    public void OnMoveBack(bool IsUpAndLeft) {
        IsBacking = true;
        Dictionary<float, Vector3> dic = new Dictionary<float, Vector3>();
        for (int i = 0; i < tranBackPos.childCount; i++) {
            // Positions are re-read each call because the markers sit under trans_play and move
            // with its rotation.
            vecList[i] = tranBackPos.GetChild(i).position;
        }
        for (int n = 0; n < vecList.Length; n++) {
            mDcList[n] = (vecList[n] - mZero).magnitude;
            if (!dic.ContainsKey(mDcList[n])) {
                dic.Add(mDcList[n], vecList[n]);
            }
        }
        //判断是左右(上下)运动
        if (IsUpAndLeft) {
            //与各坐标距离最大值
            float mBack = mDcList.Max();
            //最大离点位置相对与Z轴正向与Z轴的夹角
            float mAngle = Vector3.Angle(dic[mBack], new Vector3(0, 0, 1));
            mpos = dic[mBack];
            if (mpos.x < 0) {
                // Multiplying on the left applies the turn about world axes rather than the
                // object's own.
                tweener = trans_play.DORotateQuaternion(Quaternion.Euler(0, (45 - mAngle) * -1, 0) * trans_play.rotation, 0.3f);
            } else {
                tweener = trans_play.DORotateQuaternion(Quaternion.Euler(0, 45 - mAngle, 0) * trans_play.rotation, 0.3f);
            }
        } else if (!IsUpAndLeft) {
            float mBack = mDcList.Min();
            float mAngle = Vector3.Angle(dic[mBack], new Vector3(0, 1, 0));
            mpos = dic[mBack];
            if (mpos.y < 0) {
                tweener = trans_play.DORotateQuaternion(Quaternion.Euler((135 - mAngle) * -1, 0, 0) * trans_play.rotation, 0.3f);
            } else {
                tweener = trans_play.DORotateQuaternion(Quaternion.Euler(mAngle - 45, 0, 0) * trans_play.rotation, 0.3f);
            }
        }
        // Stopping by name restarts the timer so an older callback cannot clear IsBacking
        // mid-snap; StopCoroutine by name only finds coroutines started by name.
        StopCoroutine("OnTweenerCallback");
        StartCoroutine("OnTweenerCallback");
    }

    IEnumerator OnTweenerCallback() {
        yield return new WaitForSeconds(0.15f);
        ChangeCamera.Instance.OnChangePlay(false);
        IsBacking = false;
        yield return new WaitForSeconds(0.15f);
        GameResults.Instance.IsResults();
    }

    public void onWaitTouchBack(UnityEngine.Events.UnityAction unityAction) {
        StartCoroutine(waitTouchBack(unityAction));
    }

    IEnumerator waitTouchBack(UnityEngine.Events.UnityAction unityAction) {
        // 0.31 seconds outlasts the 0.3 second tween.
        yield return new WaitForSeconds(0.31f);
        unityAction();
    }
}
