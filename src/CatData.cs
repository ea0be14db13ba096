/*
 * Serializable cat records with name ID, earn and cost values, wrapped by AllCatData.
 */
using System;

[Serializable]
public class CatData
{
    public int ID;
    public uint Name;
    public float Earn;
    public float Cost;
}

[Serializable]
public class AllCatData
{
    public CatData[] CatData;
}
