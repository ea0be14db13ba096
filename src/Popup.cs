/*
 * Base class for popups. Its helpers attach click, down and up handlers through
 * EventTriggerListener, and showing or hiding toggles MainGroup and IsShow.
 */
using UnityEngine;
#pragma warning disable 0618


public class Popup : MonoBehaviour
{
    [SerializeField] GameObject MainGroup;
    [SerializeField] protected RectTransform ThisRectTransform;


    public bool IsShow { get; protected set; }

    protected void AddClickEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        // A null button or handler is skipped rather than registered.
        if (button == null || voidDelegate == null)
            return;

        EventTriggerListener.Get(button).onClick += voidDelegate;
    }

    protected void AddDownEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        if (button == null || voidDelegate == null)
            return;

        EventTriggerListener.Get(button).onDown += voidDelegate;
    }

    protected void AddUpEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        if (button == null || voidDelegate == null)
            return;

        EventTriggerListener.Get(button).onUp += voidDelegate;
    }


    protected void MoveInScreen()
    {
        MainGroup.SetActive(true);
        // Moving the popup to the last sibling draws it above its siblings in the UI.
        ThisRectTransform.SetAsLastSibling();
        IsShow = true;
    }

    protected void MoveOutScreen()
    {
        // If no MainGroup is assigned, the first child is used and kept for later calls.
        if (MainGroup == null)
            MainGroup = transform.GetChild(0).gameObject;

        MainGroup.SetActive(false);
        IsShow = false;
    }

    public void ClosePage()
    {
        MoveOutScreen();
    }
}
