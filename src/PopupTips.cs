/*
 * Simple popup that keeps an optional callback from ShowTips. When its close button is pressed, it
 * plays the click sound and runs the callback if one was given. It then slides out.
 */
using UnityEngine;

public class PopupTips : Popup
{
    [SerializeField] private GameObject ButtonClose;

    private AfterDo CloseAfterDo;

    public delegate void AfterDo();

    // Start is called before the first frame update
    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowTips(AfterDo afterDo = null)
    {
        MoveInScreen();
        // Each call replaces the previous callback; null means closing does nothing extra.
        CloseAfterDo = afterDo;
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            if (CloseAfterDo != null)
                CloseAfterDo();
            MoveOutScreen();
        }
    }
}
