/*
 * Displays an earned amount as unit-formatted text and closes on its button. PopupBackEarn opens
 * it with twice the original amount after a finished ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBackEarnDoubleTips : Popup
{
    [SerializeField]
    private Text TextGet;

    [SerializeField]
    private GameObject ButtonClose;

    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowBackEarnTips(float earn)
    {
        TextGet.text = SystemTools.ToUnitString(earn);

        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            MoveOutScreen();
        }
    }

}
