/*
 * Announces a newly unlocked cat with its sprite, its scene-specific name and a language-specific
 * title. On close, it chains follow-up popups depending on which cat it was and whether the
 * tutorial is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupNewCat : Popup
{
    [SerializeField]
    private Image ImageCat;
    [SerializeField]
    private Text TextName;

    [SerializeField]
    private GameObject ButtonClose;

    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle = new Sprite[7];

    /// <summary>
    /// Clamped id of the shown cat, kept so the close handler can choose the follow-up popups.
    /// </summary>
    private int ID;

    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowNewCat(int id)
    {
        ID = id;

        // Out-of-range ids are clamped to 1..40; for example, 0 becomes 1 and 55 becomes 40.
        if (ID < 1)
        {
            ID = 1;
        }
        if (ID > 40)
        {
            ID = 40;
        }

        ImageCat.sprite = AllCatSprite.Instance.GetCatSprite(ID);
        TextName.text = CatManager.Instance.Name(ID, SceneManager.GetActiveScene().buildIndex);

        // Uses the same language order as PopupBackEarn: EN through IT map to indexes 0 to 7, and
        // unknown codes use index 0.
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                ImageTitle.sprite = SpriteTitle[0];
                break;
            case "ES":
                ImageTitle.sprite = SpriteTitle[1];
                break;
            case "ZH_TW":
                ImageTitle.sprite = SpriteTitle[2];
                break;
            case "ZH_CH":
                ImageTitle.sprite = SpriteTitle[3];
                break;
            case "JA":
                ImageTitle.sprite = SpriteTitle[4];
                break;
            case "DE":
                ImageTitle.sprite = SpriteTitle[5];
                break;
            case "FR":
                ImageTitle.sprite = SpriteTitle[6];
                break;
            case "IT":
                ImageTitle.sprite = SpriteTitle[7];
                break;
            default:
                ImageTitle.sprite = SpriteTitle[0];
                break;
        }

        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            // Cat 5 opens the shop tips and switches the shop state on. Cats 9, 13, 16 and 20
            // offer the rate popup until IsRateUs is set.
            if (ID == 5)
            {
                PopupManager.Instance.ShowPopupShopTips();
                PageClick.Instance.ChangeShopState(true);
            }

            if (ID == 9 || ID == 13 || ID == 16 || ID == 20)
            {
                if (!PlayerPrefsManager.IsRateUs)
                {
                    PopupManager.Instance.ShowPopupRateUs();
                }
            }

            MoveOutScreen();

            // Tutorial step 5 is requested after this popup starts moving out, and only while the
            // tutorial is unfinished.
            if (!PlayerPrefsManager.IsFinishTutorial)
            {
                PopupManager.Instance.ShowPopupTutorial(5);
            }
        }
    }

}
