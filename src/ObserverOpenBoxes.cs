/*
 * Maps the opened box counter to achievement slot 3, checking tiers before refreshing that row of
 * the achievement popup.
 */
using UnityEngine;

public class ObserverOpenBoxes : Observer
{
    public ObserverOpenBoxes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) 
        : base(subjectAchievement, popupAchievement)
    {

    }

    public override void Update()
    {
        CheckFinish(3, SubjectAchievement.OpenBoxes);
        PopupAchievement.SetElementData(3, SubjectAchievement.OpenBoxes);
    }
}
