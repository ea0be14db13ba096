/*
 * Settings popup. Press events toggle music and sound mute through MusicManager and refresh their
 * icons from the PlayerPrefsManager flags. Click events restore purchases or close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOption : Popup
{
    [SerializeField]
    private GameObject ButtonBGM;
    [SerializeField]
    private GameObject ButtonSound;
    [SerializeField]
    private Image ImageBGM;
    [SerializeField]
    private Image ImageSound;
    [SerializeField]
    private Sprite[] SpriteBGM = new Sprite[2];
    [SerializeField]
    private Sprite[] SpriteSound = new Sprite[2];

    [SerializeField]
    private GameObject ButtonRestorePurchase;

    [SerializeField]
    private GameObject ButtonX;

    [SerializeField]
    private PurchaserManager PurchaserManagerScript;

    private void Start()
    {
        // Index 1 of each sprite pair is the muted icon and index 0 the unmuted one.
        ImageBGM.sprite = PlayerPrefsManager.IsMuteBGM ? SpriteBGM[1] : SpriteBGM[0];
        ImageSound.sprite = PlayerPrefsManager.IsMuteSound ? SpriteSound[1] : SpriteSound[0];

        // The mute toggles react on press through AddDownEvent, while the other buttons react on
        // click.
        AddDownEvent(ButtonBGM, OnDownEvent);
        AddDownEvent(ButtonSound, OnDownEvent);
        AddClickEvent(ButtonRestorePurchase, OnClickEvent);
        AddClickEvent(ButtonX, OnClickEvent);
    }

    public void ShowSetting()
    {
        MoveInScreen();
    }

    private void OnDownEvent(GameObject gameObjectDown)
    {
        if (gameObjectDown.Equals(ButtonBGM))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            // The icon is read back from PlayerPrefsManager after the call, so it shows whatever
            // state SetBGMMute left there.
            MusicManager.Instance.SetBGMMute(!PlayerPrefsManager.IsMuteBGM);
            ImageBGM.sprite = PlayerPrefsManager.IsMuteBGM ? SpriteBGM[1] : SpriteBGM[0];
        }
        else if (gameObjectDown.Equals(ButtonSound))
        {
            // The button sound plays before the mute flag changes, so it follows the old setting.
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            MusicManager.Instance.SetSoundMute(!PlayerPrefsManager.IsMuteSound);
            ImageSound.sprite = PlayerPrefsManager.IsMuteSound ? SpriteSound[1] : SpriteSound[0];
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonRestorePurchase))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            // Restoring is delegated to the serialized PurchaserManager, and the popup stays open.
            PurchaserManagerScript.RestorePurchases();
        }
        if (gameObjectClick.Equals(ButtonX))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

}
