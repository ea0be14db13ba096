/*
 * Rating prompt: agreeing sets IsRateUs, opens the store page for this app's identifier and
 * closes, while later only closes.
 */
using UnityEngine;

public class PopupRateUs : Popup
{
    [SerializeField]
    private GameObject ButtonSure;
    [SerializeField]
    private GameObject ButtonLater;

    private void Start()
    {
        AddClickEvent(ButtonSure, OnClickEvent);
        AddClickEvent(ButtonLater, OnClickEvent);
    }

    public void ShowRateUs()
    {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonSure))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            // PopupNewCat checks this flag and stops offering the prompt once it is set. Later
            // leaves it false, so the offer returns at the next qualifying cat.
            PlayerPrefsManager.IsRateUs = true;
            Application.OpenURL("market://details?id=" + Application.identifier);
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonLater))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
