/*
 * Maps the box tap counter to achievement slot 0, checking tiers before refreshing that row of the
 * achievement popup.
 */
using UnityEngine;

public class ObserverTapBox : Observer
{
    public ObserverTapBox(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) 
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(0, SubjectAchievement.TapBox);
        PopupAchievement.SetElementData(0, SubjectAchievement.TapBox);
    }
}
