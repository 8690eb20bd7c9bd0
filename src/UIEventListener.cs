using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 事件监听器
/// </summary>
public class UIEventListener : EventTrigger
{
    /// <summary>
    /// 设置为代理类型
    /// </summary>
    public delegate void PointerEventDelegate(GameObject go);

    /// <summary>
    /// 指针进入事件
    /// </summary>
    public event PointerEventDelegate onPointerEnter;

    /// <summary>
    /// 指针退出事件
    /// </summary>
    public event PointerEventDelegate onPointerExit;

    /// <summary>
    /// 指针按住事件
    /// </summary>
    public event PointerEventDelegate onPointerDown;

    /// <summary>
    /// 指针弹起事件
    /// </summary>
    public event PointerEventDelegate onPointerUp;

    /// <summary>
    /// 指针点击事件
    /// </summary>
    public event PointerEventDelegate onPointerClick;

    /// <summary>
    /// 开始拖拽
    /// </summary>
    public event PointerEventDelegate onBeginDrag;

    /// <summary>
    /// 拖拽中
    /// </summary>
    public event PointerEventDelegate onDrag;

    /// <summary>
    /// 结束拖拽
    /// </summary>
    public event PointerEventDelegate onEndDrag;

    /// <summary>
    /// 获取监听类型
    /// </summary>
    /// <param name="go">对象</param>
    /// <returns>返回对象</returns>
    public static UIEventListener GetListener(GameObject go)
    {
        // Reuses an existing listener so repeated calls share one component. Adding this component
        // makes the object handle every pointer, drag and scroll event, so those no longer reach
        // parents such as a ScrollRect.
        UIEventListener listener = go.GetComponent<UIEventListener>();

        if (listener == null) listener = go.AddComponent<UIEventListener>();

        return listener;
    }

    /// <summary>
    /// 指针进入事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Handlers get only this GameObject; eventData is dropped, so position and button are not
        // passed on. The base method is not called, so entries set in the EventTrigger inspector
        // list do not run for these events.
        if (onPointerEnter != null) onPointerEnter(gameObject);
    }

    /// <summary>
    /// 指针退出事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onPointerExit != null) onPointerExit(gameObject);
    }

    /// <summary>
    /// 指针按下事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null) onPointerDown(gameObject);
    }

    /// <summary>
    /// 指针弹起事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerUp(PointerEventData eventData)
    {
        // Raised on the object that got the press, even if the pointer has since left it.
        if (onPointerUp != null) onPointerUp(gameObject);
    }

    /// <summary>
    /// 指针点击事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Raised only when the release happens over the same object as the press, after
        // onPointerUp.
        if (onPointerClick != null) onPointerClick(gameObject);
    }

    /// <summary>
    /// 开始拖拽事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject);
    }

    /// <summary>
    /// 拖拽中事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(gameObject);
    }

    /// <summary>
    /// 结束拖拽事件
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag(gameObject);
    }
}
