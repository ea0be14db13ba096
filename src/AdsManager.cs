/*
 * Shows a loading popup and then the rewarded video placement through Unity Ads, leaving the
 * outcome to whatever ShowOptions the caller passes in.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : SingletonMono<AdsManager>
{
    private const string RewardedPlacementId = "rewardedVideo"; //獎勵廣告的版位

    /// <summary>
    /// 顯示讀取中並播放獎勵廣告，結果交給options.resultCallback(由它關閉讀取中)
    /// </summary>
    public void ShowAds(ShowOptions options)
    {
        SingletonMono<PopupManager>.Instance.ShowPopupLoading();
        Advertisement.Show(RewardedPlacementId, options);
    }
}
