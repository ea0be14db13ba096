/*
 * Maps the fuse counter to achievement slot 4, checking tiers before refreshing that row of the
 * achievement popup.
 */
using UnityEngine;

public class ObserverFuseTimes : Observer
{
    public ObserverFuseTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) 
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(4, SubjectAchievement.FuseTimes);
        PopupAchievement.SetElementData(4, SubjectAchievement.FuseTimes);
    }
}
