/*
 * Turns EventSystem click, down and up callbacks into delegates that receive the object they are
 * attached to, so one handler can serve many buttons by comparing that argument. Get reuses any
 * listener already on the object, so several += calls on one object stack handlers instead of
 * adding components.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 掛在UI物件上，把點擊、按下、放開轉成以該物件為參數的委派
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject gameObjectTarget);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    //取得物件上的監聽者，沒有就加一個
    public static EventTriggerListener Get(GameObject gameObjectTarget)
    {
        EventTriggerListener listener = gameObjectTarget.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = gameObjectTarget.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An event with no subscriber leaves the delegate null and is ignored.
        if (onClick != null)
            onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
            onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
            onUp(gameObject);
    }
}
