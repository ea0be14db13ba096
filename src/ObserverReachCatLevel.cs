/*
 * Maps the cat level counter to achievement slot 5, checking tiers before refreshing that row of
 * the achievement popup.
 */
using UnityEngine;

public class ObserverReachCatLevel : Observer
{
    public ObserverReachCatLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(5, SubjectAchievement.ReachCatLevel);
        PopupAchievement.SetElementData(5, SubjectAchievement.ReachCatLevel);
    }
}
