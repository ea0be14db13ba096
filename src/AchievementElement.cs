/*
 * Fills one row of an achievement list from the saved claim states of its four tiers and the tier
 * data that AchievementManager serves for the current scene. SetState reads the row's entry in
 * PlayerPrefsManager.AchievementGetState and picks which tier to show. It then writes the trophy
 * sprite, name, description, reward text and progress bar. AwardShow switches the reward button
 * between its clickable and inert looks, and GetButtonReward hands that button object to callers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#pragma warning disable 0618

public class AchievementElement : MonoBehaviour
{
    [SerializeField] Image ImageTrophy;
    /// <summary>
    /// SetState indexes this from 0 to 3, and the index a tier shows depends on both the tier and
    /// its claim state.
    /// </summary>
    [SerializeField] Sprite[] TrophySprite = new Sprite[4];

    /// <summary>
    /// Only the first tier in state 0 gets this material; every other case sets the trophy material
    /// back to null.
    /// </summary>
    [SerializeField] Material MaterialTrophySingleColor;

    [SerializeField] Slider SliderProgress;
    [SerializeField] Text TextProgress;
    [SerializeField] Text TextName;
    [SerializeField] Text TextInfo;

    [SerializeField] Text TextGet;
    [SerializeField] GameObject ButtonReward;
    [SerializeField] Image ImageButtonReward;
    [SerializeField] Button ButtonRewardScript;    
    /// <summary>
    /// Index 0 is the look for a clickable reward button and index 1 is the inert look; AwardShow
    /// chooses between them.
    /// </summary>
    [SerializeField] Sprite[] SpriteButtonReward = new Sprite[2];

    private void Start()
    {

    }

    /// <summary>
    /// Returns the serialized object itself, so callers act on the same button that SetState shows
    /// and hides.
    /// </summary>
    public GameObject GetButtonReward()
    {
        return ButtonReward;
    }

    /// <summary>
    /// id is the zero-based row index into AchievementGetState, while AchievementManager is queried
    /// with id + 1 and the active scene's build index; now is the player's current count toward the
    /// achievement.
    /// </summary>
    public void SetState(int id, int now)
    {
        int times = 0;
        int level = SceneManager.GetActiveScene().buildIndex;
        string process = string.Empty;

        int cloneID = id + 1;

        // Rows with no saved state entry are left untouched and keep whatever the prefab or an
        // earlier call showed.
        if (PlayerPrefsManager.AchievementGetState.Count - 1 < id)
            return;

        #region SetUI

        // The blocks run from the fourth tier down to the first, and each block that matches
        // overwrites every field, so the lowest tier still in state 0 or 1 is what ends up shown.
        // For example, Get1 = 2, Get2 = 1 and Get3 = 0 shows tier 2 with a clickable button. Only
        // the fourth tier handles state 2, which hides the button; if no block matches, times
        // stays 0 and process stays empty.
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award4(cloneID, level));
            ImageTrophy.sprite = TrophySprite[2];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(cloneID, level);
            // Info returns a format string whose {0} is filled with the tier's target count.
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times4(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
        }
        // State 1 makes the reward button clickable and shows the trophy one sprite index above
        // the tier's state 0 look.
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award4(cloneID, level));
            ImageTrophy.sprite = TrophySprite[3];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times4(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get4 == 2)
        {
            AwardShow(false);
            ButtonReward.SetActive(false);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award4(cloneID, level));
            ImageTrophy.sprite = TrophySprite[3];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name4(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times4(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times4(cloneID, level));
        }


        if (PlayerPrefsManager.AchievementGetState[id].Get3 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award3(cloneID, level));
            ImageTrophy.sprite = TrophySprite[1];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name3(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times3(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times3(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times3(cloneID, level));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get3 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award3(cloneID, level));
            ImageTrophy.sprite = TrophySprite[2];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name3(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times3(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times3(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times3(cloneID, level));
        }


        if (PlayerPrefsManager.AchievementGetState[id].Get2 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award2(cloneID, level));
            ImageTrophy.sprite = TrophySprite[0];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name2(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times2(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times2(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times2(cloneID, level));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get2 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award2(cloneID, level));
            ImageTrophy.sprite = TrophySprite[1];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name2(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times2(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times2(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times2(cloneID, level));
        }

        if (PlayerPrefsManager.AchievementGetState[id].Get1 == 0)
        {
            AwardShow(false);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award1(cloneID, level));
            ImageTrophy.sprite = TrophySprite[0];
            // This is the only case that tints the trophy with the single-color material, over the
            // same sprite index 0 that the first tier's state 1 uses.
            ImageTrophy.material = MaterialTrophySingleColor;
            TextName.text = Singleton<AchievementManager>.Instance.Name1(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times1(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times1(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times1(cloneID, level));
        }
        if (PlayerPrefsManager.AchievementGetState[id].Get1 == 1)
        {
            AwardShow(true);
            ButtonReward.SetActive(true);
            TextGet.text = SystemTools.ToUnitString(Singleton<AchievementManager>.Instance.Award1(cloneID, level));
            ImageTrophy.sprite = TrophySprite[0];
            ImageTrophy.material = null;
            TextName.text = Singleton<AchievementManager>.Instance.Name1(cloneID, level);
            TextInfo.text = string.Format(Singleton<AchievementManager>.Instance.Info(cloneID, level), Singleton<AchievementManager>.Instance.Times1(cloneID, level));
            times = Singleton<AchievementManager>.Instance.Times1(cloneID, level);
            process = string.Format("{0}/{1}", now.ToString(), Singleton<AchievementManager>.Instance.Times1(cloneID, level));
        }

        #endregion

        // The bar spans 0 to the chosen tier's target. For example, now 7 against a Times2 of 20
        // fills it to 7 of 20 and the label reads "7/20". The Slider clamps now into that range.
        SliderProgress.maxValue = times;
        SliderProgress.value = now;
        TextProgress.text = process;

    }

    /// <summary>
    /// true gives sprite 0 and lets the button take input; false gives sprite 1 and turns off both
    /// the image's raycast target and the Button component, so the image stops receiving pointer
    /// events.
    /// </summary>
    private void AwardShow(bool show)
    {

        ImageButtonReward.sprite = SpriteButtonReward[show ? 0 : 1];
        ImageButtonReward.raycastTarget = show;
        ButtonRewardScript.enabled = show;

    }
}
