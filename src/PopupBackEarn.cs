/*
 * Shows an earnings amount under a language-specific title and offers an ad. When the ad finishes,
 * the stored amount is added to the money total and a follow-up popup reports twice that amount.
 * The close button only dismisses the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupBackEarn : Popup
{
    [SerializeField]
    private GameObject ButtonWatch;
    [SerializeField]
    private Text TextGet;

    [SerializeField]
    private GameObject ButtonClose;

    [SerializeField]
    private Image ImageTitle;
    [SerializeField]
    private Sprite[] SpriteTitle = new Sprite[7];

    /// <summary>
    /// Kept from ShowBackEarn so the ad callback, which receives only the result, knows how much to
    /// grant.
    /// </summary>
    private float Earn;

    private void Start()
    {
        AddClickEvent(ButtonWatch, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowBackEarn(float earn)
    {
        Earn = earn;
        TextGet.text = SystemTools.ToUnitString(earn);

        // SpriteTitle is ordered EN, ES, ZH_TW, ZH_CH, JA, DE, FR, IT, and any other language code
        // falls back to the EN sprite at index 0.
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
        if (gameObjectClick.Equals(ButtonWatch))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            ShowOptions adsOptions = new ShowOptions();
            adsOptions.resultCallback = AdsResult;
            AdsManager.Instance.ShowAds(adsOptions);
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            MoveOutScreen();
        }
    }

    /// <summary>
    /// The loading popup is hidden for every result. Only Finished pays out and closes this popup,
    /// so a skipped or failed ad leaves it open for another try.
    /// </summary>
    private void AdsResult(ShowResult showResult)
    {
        PopupManager.Instance.ClosePopupLoading();

        switch (showResult)
        {
            case ShowResult.Finished:
                // Money grows by Earn while the tips popup shows Earn * 2; for example, an earn of
                // 150 adds 150 and reports 300.
                GameInfo.Instance.Money += Earn;
                PopupManager.Instance.ShowPopupBackEarnDoubleTips(Earn * 2);
                MoveOutScreen();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }

}
