/*
 * Tip popup whose only button plays the click sound, slides this popup out and asks PopupManager
 * to open the shop popup.
 */
using UnityEngine;

public class PopupShopTips : Popup
{
    [SerializeField] private GameObject ButtonShop;

    // Start is called before the first frame update
    private void Start()
    {
        AddClickEvent(ButtonShop, OnClickEvent);
    }

    public void ShowShopTips()
    {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonShop))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            SingletonMono<PopupManager>.Instance.ShowPopupShop();
        }
    }
}
