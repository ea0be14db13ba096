/*
 * Progress counters read by the achievement observers; the two level counters start at 1 and the
 * rest at 0.
 */
using UnityEngine;

public class SubjectAchievement : Subject
{
    public int TapBox;
    public int BuyCatsTimes;
    public int OpenBoxes;
    public int FuseTimes;
    public int ReachLevel = 1;
    public int ReachCatLevel = 1;
}
