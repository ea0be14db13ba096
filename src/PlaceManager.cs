/*
 * Loads place rows from the Table/PlaceData asset into a dictionary keyed by string ID. It then
 * precomputes a world position for each place in a 7 by 7 grid indexed by SetX and SetY. The
 * vertical part of that position is the sum of the heights of the places stacked beneath it, found
 * by following UnderID links. The other getters read single fields by ID and return zero, false or
 * Vector2.zero for an unknown ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceManager : Singleton<PlaceManager>
{
    private AllPlaceData AllPlaceData;
    private Dictionary<string, PlaceData> PlaceDataTable = new Dictionary<string, PlaceData>();
    #region Vector2Array
    /// <summary>
    /// The grid is indexed [SetX, SetY], so both values must lie in 0 to 6 or the constructor
    /// throws IndexOutOfRangeException. When two places share a cell, the later row's position is
    /// the one kept.
    /// </summary>
    private Vector2[,] Vector2Array = new Vector2[7, 7];
    #endregion

    public PlaceManager()
    {
        TextAsset textAsset = Resources.Load("Table/PlaceData") as TextAsset;
        if (textAsset != null)
        {
            AllPlaceData = JsonUtility.FromJson<AllPlaceData>(textAsset.text);
            for (int i = 0; i < AllPlaceData.PlaceData.Length; i++)
            {
                PlaceDataTable.Add(AllPlaceData.PlaceData[i].ID, AllPlaceData.PlaceData[i]);
            }
            // Positions are computed in a second pass because AddHeight looks up the places
            // beneath in PlaceDataTable, which must already hold every row.
            for (int i = 0; i < AllPlaceData.PlaceData.Length; i++)
            {
                // x is -7.26 plus 3.58 per column, and y is 0.84 plus the stacked height. For
                // example, SetX 2 gives x -0.10. A place resting on a type 2 place, which rests on
                // a type 0 place with UnderID None, gets y 0.84 + 3.55 + 0.71 = 5.10.
                Vector2Array[AllPlaceData.PlaceData[i].SetX, AllPlaceData.PlaceData[i].SetY] = Vector2.right * -7.26f + Vector2.right * AllPlaceData.PlaceData[i].SetX * 3.58f + Vector2.up * 0.84f + Vector2.up * AddHeight(AllPlaceData.PlaceData[i].UnderID);
            }
        }
    }

    /// <summary>
    /// Adds the height of the place named by underID, then recurses through that place's own
    /// UnderID. The chain ends at None, at an unknown ID or at a type outside 0 to 8, and each of
    /// these adds nothing. UnderID links must not form a loop, or the recursion never ends.
    /// </summary>
    private float AddHeight(string underID)
    {
        if (underID == "None") return 0;
        if (!PlaceDataTable.ContainsKey(underID)) return 0;
        switch (PlaceDataTable[underID].Type)
        {
            case 0:
            case 1:
                return 0.71f + AddHeight(PlaceDataTable[underID].UnderID);
            case 2:
            case 3:
            case 4:
                return 3.55f + AddHeight(PlaceDataTable[underID].UnderID);
            case 5:
            case 6:
                return 6.74f + AddHeight(PlaceDataTable[underID].UnderID);
            case 7:
            case 8:
                return 0.36f + AddHeight(PlaceDataTable[underID].UnderID);
            default:
                return 0;
        }
    }

    public int Type(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return 0;
        return PlaceDataTable[id].Type;
    }

    /// <summary>
    /// Returns the position cached at construction rather than computing a new one.
    /// </summary>
    public Vector2 SetPosition(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return Vector2.zero;
        return Vector2Array[PlaceDataTable[id].SetX, PlaceDataTable[id].SetY];
    }

    public float BoardWidth(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return 0;
        return PlaceDataTable[id].BoardWidth;
    }

    public float CameraSize(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return 0;
        return PlaceDataTable[id].CameraSize;
    }

    public Vector2 MoveTarget(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return Vector2.zero;
        return Vector2.right * PlaceDataTable[id].MovePosX + Vector2.up * PlaceDataTable[id].MovePosY;
    }

    public bool ActiveBallBlue(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveBallBlue;
    }

    public bool ActiveBallYellow(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveBallYellow;
    }

    public bool ActiveBell(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveBell;
    }

    public bool ActiveStairL(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveStairL;
    }

    public bool ActiveStairR(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveStairR;
    }

    public bool ActiveWoolGreen(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveWoolGreen;
    }

    public bool ActiveWoolPurple(string id)
    {
        if (!PlaceDataTable.ContainsKey(id)) return false;
        return PlaceDataTable[id].ActiveWoolPurple;
    }
}
