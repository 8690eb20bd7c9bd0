/*
 * Turns player by dragging: horizontal drags spin it about world Y and vertical ones about world
 * X, with each drag locked to the first axis it takes. The handlers ignore input until UserData
 * reports the main game started, and while GameRoot.IsCubeStop is set. On release,
 * TouchBack.OnMoveBack snaps the player for the chosen axis and every flag resets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 旋转控制脚本方法类
/// </summary>
public class TouchConCtl : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    public static TouchConCtl instance = null;

    public Transform player;

    /// <summary>
    /// 灵敏度
    /// </summary>
    public float mSheep = 3;
    public Vector2 vecBegin;
    Vector2 vecLastTime;
    /// <summary>
    /// 刷新点的坐标作为下次的坐边，如果不刷新则下一次收指不动的间距都会作为移动的方向。
    /// </summary>
    public float mTime;
    /// <summary>
    /// 是否x轴移动
    /// </summary>
    bool IsXMove;
    /// <summary>
    /// 正在向右移动
    /// </summary>
    bool IsMovingRight;
    /// <summary>
    /// 往左移
    /// </summary>
    bool IsMovingLeft;
    /// <summary>
    /// 往Y移动
    /// </summary>
    bool IsYMove;
    /// <summary>
    /// 往上移动
    /// </summary>
    bool IsMovingUp;
    /// <summary>
    /// 往下移
    /// </summary>
    bool IsMovingDown;

    int moveX = 1;
    int moveY = 1;

    void Awake() {
        instance = this;
        // Only a single touch is reported, so one finger drives the drag.
        Input.multiTouchEnabled = false;
        float mWidth = Screen.width;
        // Sensitivity grows with screen width and is clamped to 1 through 6.5. A 1080 pixel width
        // gives 4.05 and 400 gives 1.5, while 2000 would give 7.5 and is capped.
        mSheep = ((mWidth) / 800) * 3;
        if (mSheep < 1) {
            mSheep = 1;
        }
        if (mSheep > 6.5f) {
            mSheep = 6.5f;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!UserData.Instance.IsMainGameStart)
        {
            return;
        }
        if (GameRoot.Instance.IsCubeStop)
        {
            return;
        }
        vecBegin = eventData.position;
        IsYMove = false;
        IsXMove = false;
        ChangeCamera.Instance.OnChangePlay(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!UserData.Instance.IsMainGameStart)
        {
            return;
        }
        if (GameRoot.Instance.IsCubeStop)
        {
            return;
        }
        // Nothing to do while the pointer sits on the anchor.
        if (vecBegin == eventData.position)
            return;
        if (Camera.main.orthographic)
        {
            ChangeCamera.Instance.OnChangePlay(true);
        }
        // The axis follows the larger displacement from vecBegin. Once IsXMove or IsYMove is set,
        // the other branch stays blocked for the rest of the drag.
        if (Mathf.Abs(eventData.position.x - vecBegin.x) > Mathf.Abs((eventData.position.y - vecBegin.y)))
        {
            if (!IsYMove)
            {
                IsXMove = true;
                // Direction is 1 when the pointer moved right since vecLastTime, otherwise -1.
                moveX = vecLastTime.x - eventData.position.x < 0 ? 1 : -1;
                if (moveX == 1 && !IsMovingLeft)
                {
                    // The degrees turned equal the pixel offset from vecBegin divided by mSheep.
                    // With mSheep 4, 20 pixels right turns -5 degrees about world up.
                    player.Rotate(-Vector3.up * (eventData.position.x - vecBegin.x) / mSheep, Space.World);
                    IsMovingRight = true;
                }
                // On a reversal the anchor jumps to the pointer and the flag clears, so the
                // opposite branch rotates from there.
                if (IsMovingRight && moveX == -1)
                {
                    vecBegin = eventData.position;
                    IsMovingRight = false;
                }
                if (moveX == -1 && !IsMovingRight)
                {
                    player.Rotate(-Vector3.up * (eventData.position.x - vecBegin.x) / mSheep, Space.World);
                    IsMovingLeft = true;
                }
                if (IsMovingLeft && moveX == 1)
                {
                    vecBegin = eventData.position;
                    IsMovingLeft = false;
                }
            }
        }
        else if (Mathf.Abs(eventData.position.x - vecBegin.x) < Mathf.Abs((eventData.position.y - vecBegin.y)) && !IsXMove)
        {
            IsYMove = true;
            moveY = vecLastTime.y - eventData.position.y < 0 ? 1 : -1;
            if (moveY == 1 && !IsMovingUp)
            {
                player.Rotate(-Vector3.left * (eventData.position.y - vecBegin.y) / mSheep, Space.World);
                IsMovingDown = true;
            }
            if (IsMovingDown && moveY == -1)
            {
                vecBegin = eventData.position;
                IsMovingDown = false;
            }
            if (moveY == -1 && !IsMovingDown)
            {
                player.Rotate(-Vector3.left * (eventData.position.y - vecBegin.y) / mSheep, Space.World);
                IsMovingUp = true;
            }
            if (IsMovingUp && moveY == 1)
            {
                vecBegin = eventData.position;
                IsMovingUp = false;
            }
        }

        // While mTime exceeds 0.1 it counts down and the anchors stay put, so offsets accumulate.
        // Otherwise both anchors move to the pointer on each event, so each rotation covers only
        // the motion since the last event.
        if (mTime > 0.1f)
        {
            mTime -= Time.deltaTime;
        }
        else
        {
            mTime = 0;
            vecLastTime = eventData.position;
            vecBegin = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!UserData.Instance.IsMainGameStart)
        {
            return;
        }
        if (GameRoot.Instance.IsCubeStop)
        {
            return;
        }
        // A drag that never picked an axis triggers no snap.
        if (IsXMove)
        {
            TouchBack.Instance.OnMoveBack(true);
        }
        else if (IsYMove)
        {
            TouchBack.Instance.OnMoveBack(false);
        }

        IsXMove = false;
        IsYMove = false;
        IsMovingRight = false;
        IsMovingLeft = false;
        IsMovingUp = false;
        IsMovingDown = false;
    }
}
