/*
 * A floating label that shows an earned amount, rises, fades and then destroys itself. Start
 * scales it against the camera size of the player's current place. SetMoenyEarn must then be
 * called to place the label and start its animation.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0618


public class MoneyEarn : MonoBehaviour
{
    [SerializeField] RectTransform ThisRectTransform;
    [SerializeField] Image ImageMoney;
    [SerializeField] Text TextEarn;

    [SerializeField] float MoveDistance;
    [SerializeField] float TweenTime;

    private void Start()
    {
        int id = PlayerPrefsManager.Level;
        if (id > 40)
            id = 40;

        // The scale is 10 over the place's camera size, with the level capped at 40, so a size of
        // 20 gives 0.5; level 1 keeps scale 1.
        ThisRectTransform.localScale = id == 1 ? Vector3.one : Vector3.one * (10f / Singleton<PlaceManager>.Instance.CameraSize("Level_" + id.ToString()));
    }

    public void SetMoenyEarn(Vector2 spawnpos, float earn)
    {
        // Passing false keeps the local values, so spawnpos is read in the money group's anchored
        // space.
        ThisRectTransform.SetParent(SingletonMono<GameSystem>.Instance.MoneyEarnGroupRectTransform, false);
        ThisRectTransform.anchoredPosition = spawnpos;
        TextEarn.text = SystemTools.ToUnitString(earn);
        StartCoroutine(FlyUp());
    }

    private IEnumerator FlyUp()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.CatEarnMoney);
        ThisRectTransform.DOAnchorPosY(ThisRectTransform.anchoredPosition.y + MoveDistance, TweenTime);
        yield return new WaitForSeconds(TweenTime);
        // The label's total life is three TweenTime spans: rise, hold, then fade.
        yield return new WaitForSeconds(TweenTime);
        ImageMoney.DOFade(0, TweenTime);
        TextEarn.DOFade(0, TweenTime);
        yield return new WaitForSeconds(TweenTime);
        Destroy(gameObject);
    }
}
