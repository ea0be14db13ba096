/*
 * Single scene-wide access point for every popup. Each Show method forwards to the matching popup
 * component, sometimes after playing a sound or supplying a callback. PopupList, built in Start,
 * lets HasOtherPageShow ask whether any popup other than a given one is on screen. CloseAllPage
 * closes the dialog popups directly and leaves the loading and tutorial popups alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupManager : SingletonMono<PopupManager>
{
    [SerializeField]
    private PopupOption PopupOptionScript;
    [SerializeField]
    private PopupPhotoBook PopupPhotoBookScript;
    [SerializeField]
    private PopupSharePhoto PopupSharePhotoScript;
    [SerializeField]
    private PopupShop PopupShopScript;
    [SerializeField]
    private PopupShopTips PopupShopTipsScript;
    [SerializeField]
    private PopupAchievement PopupAchievementScript;
    [SerializeField]
    private PopupUpgradeBox PopupUpgradeBoxScript;
    [SerializeField]
    private PopupDoubleMoney PopupDoubleMoneyScript;
    [SerializeField]
    private PopupNewCat PopupNewCatScript;
    [SerializeField]
    private PopupBackEarn PopupBackEarnScript;
    [SerializeField]
    private PopupBackEarnDoubleTips PopupBackEarnDoubleTipsScript;
    [SerializeField]
    private PopupSlotBox PopupSlotBoxScript;
    [SerializeField]
    private PopupRateUs PopupRateUsScript;
    [SerializeField]
    private PopupQuitGame PopupQuitGameScript;
    [SerializeField]
    private PopupLoading PopupLoadingScript;
    /// <summary>
    /// The four PopupTips fields are distinct instances of one component, told apart only by which
    /// field holds them.
    /// </summary>
    [SerializeField]
    private PopupTips Popup2XMoneyActiveScript;
    [SerializeField]
    private PopupTips PopupNotEnoughLandScript;
    [SerializeField]
    private PopupTips PopupNewLandScript;
    [SerializeField]
    private PopupTips PopupNoMoreMoveScript;
    [SerializeField]
    private PopupTutorial PopupTutorialScript;

    /// <summary>
    /// Filled in Start, so before Start runs HasOtherPageShow sees an empty list and returns false.
    /// </summary>
    private List<Popup> PopupList = new List<Popup>();

    private void Start()
    {
        // Unlike CloseAllPage, the list includes the loading and tutorial popups, so either one
        // being shown counts for HasOtherPageShow.
        PopupList.Add(PopupOptionScript);
        PopupList.Add(PopupPhotoBookScript);
        PopupList.Add(PopupSharePhotoScript);
        PopupList.Add(PopupShopScript);
        PopupList.Add(PopupShopTipsScript);
        PopupList.Add(PopupAchievementScript);
        PopupList.Add(PopupUpgradeBoxScript);
        PopupList.Add(PopupDoubleMoneyScript);
        PopupList.Add(PopupNewCatScript);
        PopupList.Add(PopupBackEarnScript);
        PopupList.Add(PopupBackEarnDoubleTipsScript);
        PopupList.Add(PopupSlotBoxScript);
        PopupList.Add(PopupRateUsScript);
        PopupList.Add(PopupQuitGameScript);
        PopupList.Add(PopupLoadingScript);
        PopupList.Add(Popup2XMoneyActiveScript);
        PopupList.Add(PopupNotEnoughLandScript);
        PopupList.Add(PopupNewLandScript);
        PopupList.Add(PopupNoMoreMoveScript);
        PopupList.Add(PopupTutorialScript);
    }

    /// <summary>
    /// Calls ClosePage on each dialog popup; PopupLoadingScript and PopupTutorialScript are not
    /// closed here.
    /// </summary>
    public void CloseAllPage()
    {
        PopupOptionScript.ClosePage();
        PopupPhotoBookScript.ClosePage();
        PopupSharePhotoScript.ClosePage();
        PopupShopScript.ClosePage();
        PopupShopTipsScript.ClosePage();
        PopupAchievementScript.ClosePage();
        PopupUpgradeBoxScript.ClosePage();
        PopupDoubleMoneyScript.ClosePage();
        PopupNewCatScript.ClosePage();
        PopupBackEarnScript.ClosePage();
        PopupBackEarnDoubleTipsScript.ClosePage();
        PopupSlotBoxScript.ClosePage();
        PopupRateUsScript.ClosePage();
        PopupQuitGameScript.ClosePage();
        Popup2XMoneyActiveScript.ClosePage();
        PopupNotEnoughLandScript.ClosePage();
        PopupNewLandScript.ClosePage();
        PopupNoMoreMoveScript.ClosePage();
    }

    public bool HasOtherPageShow()
    {
        return HasOtherPageShow(null);
    }

    /// <summary>
    /// Null entries, such as unassigned fields, are skipped. With only the shop shown,
    /// HasOtherPageShow(shop) is false but HasOtherPageShow() is true, because a null argument
    /// matches no popup.
    /// </summary>
    public bool HasOtherPageShow(Popup popup)
    {
        for (int i = 0; i < PopupList.Count; i++)
        {
            if (PopupList[i] != null && PopupList[i].IsShow && PopupList[i] != popup)
            {
                return true;
            }
        }

        return false;
    }

    public void ShowPopupOption()
    {
        PopupOptionScript.ShowSetting();
    }

    public void ShowPopupPhotoBook()
    {
        PopupPhotoBookScript.ShowPhotoBook();
    }

    public void ShowPopupShop()
    {
        PopupShopScript.ShowShop();
    }

    public void ShowPopupShopTips()
    {
        PopupShopTipsScript.ShowShopTips();
    }

    public void ShowPopupAchievement()
    {
        PopupAchievementScript.ShowAchievement();
    }

    public void ShowPopupSharePhoto(int id)
    {
        PopupSharePhotoScript.ShowSharePhoto(id);
    }

    public void ShowPopupUpgradeBox()
    {
        PopupUpgradeBoxScript.ShowUpgradeBox();
    }

    public void ShowPopupDoubleMoney()
    {
        PopupDoubleMoneyScript.ShowDoubleMoney();
    }

    public void ShowPopupNewCat(int id)
    {
        MusicManager.Instance.PlaySound(SoundName.NewCat);
        PopupNewCatScript.ShowNewCat(id);
    }

    /// <summary>
    /// earn is handed on unchanged, and PopupBackEarn stores it for its ad reward.
    /// </summary>
    public void ShowPopupBackEarn(float earn)
    {
        PopupBackEarnScript.ShowBackEarn(earn);
    }

    public void ShowPopupBackEarnDoubleTips(float earn)
    {
        PopupBackEarnDoubleTipsScript.ShowBackEarnTips(earn);
    }

    /// <summary>
    /// Passes the box type, both seat transforms and the ready box object straight through to the
    /// slot box popup.
    /// </summary>
    public void ShowPopupSlotBox(int boxType, Transform targetCatSit, Transform targetBoxSit, GameObject readyBox)
    {
        PopupSlotBoxScript.ShowSlotBox(boxType, targetCatSit, targetBoxSit, readyBox);
    }

    public void ShowPopupRateUs()
    {
        PopupRateUsScript.ShowRateUs();
    }

    public void ShowPopupQuitGame()
    {
        PopupQuitGameScript.ShowQuitGame();
    }

    public void ShowPopupLoading()
    {
        PopupLoadingScript.ShowLoading();
    }

    /// <summary>
    /// The ad result callbacks in PopupBackEarn and PopupDoubleMoney call this for every result,
    /// not only on success.
    /// </summary>
    public void ClosePopupLoading()
    {
        PopupLoadingScript.HideLoading();
    }

    /// <summary>
    /// Passing null gives the tips popup no callback to run.
    /// </summary>
    public void ShowPopup2XMoneyActive()
    {
        Popup2XMoneyActiveScript.ShowTips(null);
    }

    public void ShowPopupNotEnoughLand()
    {
        PopupNotEnoughLandScript.ShowTips(null);
    }

    /// <summary>
    /// Both the new-stand and the confetti sounds are started before the tips popup opens.
    /// </summary>
    public void ShowPopupNewLand()
    {
        MusicManager.Instance.PlaySound(SoundName.NewStand);
        MusicManager.Instance.PlaySound(SoundName.Confetti);
        PopupNewLandScript.ShowTips(null);
    }

    /// <summary>
    /// Hands PopupTips a callback that calls CatObjectGroup.RemoveLowest5Building; PopupTips
    /// decides when it runs.
    /// </summary>
    public void ShowPopupNoMoreMove()
    {
        PopupNoMoreMoveScript.ShowTips(
            () =>
            {
                CatObjectGroup.Instance.RemoveLowest5Building();
            }
        );
    }

    /// <summary>
    /// Steps 1 to 5 each open the matching tutorial step, and any other value shows nothing.
    /// </summary>
    public void ShowPopupTutorial(int step)
    {
        switch (step)
        {
            case 1:
                PopupTutorialScript.ShowTutorialStep1();
                break;

            case 2:
                PopupTutorialScript.ShowTutorialStep2();
                break;

            case 3:
                PopupTutorialScript.ShowTutorialStep3();
                break;

            case 4:
                PopupTutorialScript.ShowTutorialStep4();
                break;

            case 5:
                PopupTutorialScript.ShowTutorialStep5();
                break;
        }
    }

    /// <summary>
    /// Step 4 is the only tutorial step with a dedicated close call on this manager.
    /// </summary>
    public void ClosePopupTutorialStep4()
    {
        PopupTutorialScript.CloseTutorialStep4();
    }

}
