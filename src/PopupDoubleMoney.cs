/*
 * Offers an ad that starts double money: a finished ad calls GameSystem.StartDoubleMoney, shows
 * the 2x-active tips and closes this popup. Outside callers push the remaining time text, the
 * slider value and the button state through the public setters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupDoubleMoney : Popup
{
    [SerializeField]
    private GameObject ButtonDoIt;
    [SerializeField]
    private GameObject ButtonClose;

    [SerializeField]
    private Image ImageButtonDoIt;
    [SerializeField]
    private Sprite[] SpriteButtonDoIt;
    [SerializeField]
    private Button ButtonDoItScript;

    [SerializeField]
    private Text TextRemainTime;
    [SerializeField]
    private Slider SliderTime;
    [SerializeField]
    private RectTransform RectTransformLight;

    private void Start()
    {
        AddClickEvent(ButtonDoIt, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowDoubleMoney()
    {
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        // Ads start only when PlayerPrefsManager.DoubleMoneyTime is zero or below. A press during
        // an active boost matches neither branch and does nothing.
        if (gameObjectClick.Equals(ButtonDoIt) && PlayerPrefsManager.DoubleMoneyTime <= 0)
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

    private void AdsResult(ShowResult showResult)
    {
        // The loading popup is hidden for every result, and skipped or failed ads leave this popup
        // open.
        PopupManager.Instance.ClosePopupLoading();

        switch (showResult)
        {
            case ShowResult.Finished:
                GameSystem.Instance.StartDoubleMoney();
                PopupManager.Instance.ShowPopup2XMoneyActive();
                MoveOutScreen();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }

    public void SetTextRemainTime(string timeString)
    {
        TextRemainTime.text = timeString;
    }

    public void SetSliderTime(float timeValue)
    {
        SliderTime.value = timeValue;
    }

    /// <summary>
    /// A positive time means the boost is running, so the light is placed 275 units up, the second
    /// sprite shows and the Button component is disabled. Zero or below parks the light 10000 units
    /// to the right and restores the first sprite and the Button.
    /// </summary>
    public void CheckButtonState(float time)
    {
        if (time > 0)
        {
            RectTransformLight.anchoredPosition = Vector2.up * 275;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[1];
            ButtonDoItScript.enabled = false;
        }
        else
        {
            RectTransformLight.anchoredPosition = Vector2.right * 10000;
            ImageButtonDoIt.sprite = SpriteButtonDoIt[0];
            ButtonDoItScript.enabled = true;
        }
    }
}
