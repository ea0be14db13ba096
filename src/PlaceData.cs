/*
 * Serializable placement records keyed by a string ID, with integer X and Y, an UnderID reference,
 * a type, camera size, move offset, board width and on/off flags for optional scene objects.
 */
using System;

[Serializable]
public class PlaceData
{
    public string ID;
    public int SetX;
    public int SetY;
    public string UnderID;
    public int Type;
    public float CameraSize;
    public float MovePosX;
    public float MovePosY;
    public float BoardWidth;
    public bool ActiveBallBlue;
    public bool ActiveBallYellow;
    public bool ActiveBell;
    public bool ActiveStairL;
    public bool ActiveStairR;
    public bool ActiveWoolGreen;
    public bool ActiveWoolPurple;
}

[Serializable]
public class AllPlaceData
{
    public PlaceData[] PlaceData;
}
