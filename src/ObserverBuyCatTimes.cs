/*
 * Maps the cat purchase counter to achievement slot 2, checking tiers before refreshing that row
 * of the achievement popup.
 */
using UnityEngine;

public class ObserverBuyCatTimes : Observer
{
    public ObserverBuyCatTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(2, SubjectAchievement.BuyCatsTimes);
        PopupAchievement.SetElementData(2, SubjectAchievement.BuyCatsTimes);
    }
}
