/*
 * Quit confirmation: yes plays the button sound and calls Application.Quit, while no plays the
 * sound and slides the popup out.
 */
using UnityEngine;

public class PopupQuitGame : Popup
{
    [SerializeField]
    private GameObject ButtonYes;
    [SerializeField]
    private GameObject ButtonNo;

    private void Start()
    {
        AddClickEvent(ButtonYes, OnClickEvent);
        AddClickEvent(ButtonNo, OnClickEvent);
    }

    public void ShowQuitGame()
    {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonYes))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            // The popup is left in place, since Application.Quit ends the application; in the
            // Unity editor the call has no effect.
            Application.Quit();
        }
        else if (gameObjectClick.Equals(ButtonNo))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
