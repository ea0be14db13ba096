/*
 * Serializable level-to-experience rows, wrapped by AllLevelData as one array.
 */
using System;

[Serializable]
public class LevelData
{
    public int Level;
    public int Exp;
}

[Serializable]
public class AllLevelData
{
    public LevelData[] LevelData;
}
