/*
 * Turns progress counters into achievement tier flags. Each concrete observer's Update passes its
 * slot index and current count to CheckFinish. CheckFinish compares the count with four thresholds
 * for the active scene, marks newly reached tiers in the achievement state list and raises the
 * achievement exclamation mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Observer
{
    protected SubjectAchievement SubjectAchievement;
    protected PopupAchievement PopupAchievement;

    public Observer(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
    {
        SubjectAchievement = subjectAchievement;
        PopupAchievement = popupAchievement;
    }

    public abstract void Update();

    /// <summary>
    /// index is a zero-based slot, while the AchievementManager thresholds take index + 1. Each
    /// tier flips from 0 to 1 only once. For example, thresholds 10 and 50 with checkValue 60 and
    /// both flags at 0 set Get1 and Get2 and call ShowExclamationAchievement twice.
    /// </summary>
    protected void CheckFinish(int index, int checkValue)
    {
        List<PlayerPrefsManager.AchievementGetStateStruct> showData = PlayerPrefsManager.AchievementGetState;

        if (checkValue >= AchievementManager.Instance.Times1(index + 1, SceneManager.GetActiveScene().buildIndex)
            && showData[index].Get1 == 0)
        {
            showData[index].Get1 = 1;
            PageClick.Instance.ShowExclamationAchievement();
        }
        if (checkValue >= AchievementManager.Instance.Times2(index + 1, SceneManager.GetActiveScene().buildIndex)
            && showData[index].Get2 == 0)
        {
            showData[index].Get2 = 1;
            PageClick.Instance.ShowExclamationAchievement();
        }
        if (checkValue >= AchievementManager.Instance.Times3(index + 1, SceneManager.GetActiveScene().buildIndex)
            && showData[index].Get3 == 0)
        {
            showData[index].Get3 = 1;
            PageClick.Instance.ShowExclamationAchievement();
        }
        if (checkValue >= AchievementManager.Instance.Times4(index + 1, SceneManager.GetActiveScene().buildIndex)
            && showData[index].Get4 == 0)
        {
            showData[index].Get4 = 1;
            PageClick.Instance.ShowExclamationAchievement();
        }

        // Reassigns the list through the property so that its setter runs after the flags change.
        PlayerPrefsManager.AchievementGetState = showData;
    }
}
