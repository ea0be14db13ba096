/*
 * Serializable text rows keyed by a uint ID, with one string field per Language member and named
 * the same as those members.
 */
using System;

[Serializable]
public class Localiztion
{
    public uint ID;
    public string EN;
    public string ES;
    public string ZH_TW;
    public string ZH_CH;
    public string JA;
    public string KO;
    public string DE;
    public string FR;
    public string IT;
}

[Serializable]
public class AllLocaliztion
{
    public Localiztion[] LocaliztionData;
}
