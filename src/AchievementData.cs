/*
 * Serializable achievement records, each carrying uint name and info IDs plus four tiers of counts
 * and awards; AllAchievementData wraps them as one array.
 */
using System;

[Serializable]
public class AchievementData
{
    public int ID;
    public uint Name1;
    public uint Name2;
    public uint Name3;
    public uint Name4;
    public uint Info;
    public int Times1;
    public int Times2;
    public int Times3;
    public int Times4;
    public float Award1;
    public float Award2;
    public float Award3;
    public float Award4;
}

[Serializable]
public class AllAchievementData
{
    public AchievementData[] AchievementData;
}
