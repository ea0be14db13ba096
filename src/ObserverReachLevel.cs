/*
 * Maps the level counter to achievement slot 1, checking tiers before refreshing that row of the
 * achievement popup.
 */
using UnityEngine;

public class ObserverReachLevel : Observer
{
    public ObserverReachLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(1, SubjectAchievement.ReachLevel);
        PopupAchievement.SetElementData(1, SubjectAchievement.ReachLevel);
    }
}
