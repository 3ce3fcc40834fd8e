using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 为ScrollView内容限定拖拽范围
/// </summary>
public class DragInRectCtrl : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// This is read on every access, not cached, so it always uses the ScrollRect that
    /// GameSceneFactory currently exposes.
    /// </summary>
    private ScrollRect scrollRect
    {
        get { return InterfaceClass.GameSceneFactory.scrollRect; }
    }

    /// <summary>
    /// 开始拖拽时执行的方法
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // All three drag phases are forwarded so that a drag starting on this element scrolls the
        // shared ScrollRect. If any one is left out, the ScrollRect is left mid-drag.
        scrollRect.OnBeginDrag(eventData);
    }

    /// <summary>
    /// 拖拽时执行的方法
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        scrollRect.OnDrag(eventData);
    }

    /// <summary>
    /// 结束拖拽时执行的方法
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        scrollRect.OnEndDrag(eventData);
    }
}
