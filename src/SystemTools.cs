/*
 * Static helpers for display formatting: shortening large numbers with unit suffixes, formatting
 * seconds as h:mm:ss, and converting colors to and from RRGGBBAA hex text.
 */
using System;
using UnityEngine;
using System.Globalization;

public class SystemTools
{
    #region 系統＿單位轉換＿單位縮寫
    /// <summary>
    /// Picks the suffix by range, divides, rounds to two decimals and trims the result with
    /// Show3Number, so 1500 becomes '1.50k' and 123456 becomes '123k'. Zero gives '0.00'. Values
    /// above 1e21 fall to the last branch and print all their digits.
    /// </summary>
    public static string ToUnitString(float readyToString)
    {
        if (readyToString >= 1000 && readyToString < 1000000)
        {
            return Show3Number(Math.Round(readyToString / 1000, 2)) + "k";
        }
        else if (readyToString >= 1000000 && readyToString < 1000000000)
        {
            return Show3Number(Math.Round(readyToString / 1000000, 2)) + "m";
        }
        else if (readyToString >= 1000000000 && readyToString < 1000000000000)
        {
            return Show3Number(Math.Round(readyToString / 1000000000, 2)) + "b";
        }
        else if (readyToString >= 1000000000000 && readyToString < 1000000000000000)
        {
            return Show3Number(Math.Round(readyToString / 1000000000000, 2)) + "t";
        }
        else if (readyToString >= 1000000000000000 && readyToString < 1000000000000000000)
        {
            return Show3Number(Math.Round(readyToString / 1000000000000000, 2)) + "q";
        }
        else if (readyToString >= 1000000000000000000 && readyToString <= 1e21f)
        {
            return Show3Number(Math.Round(readyToString / 1000000000000000000, 2)) + "qt";
        }
        else if (readyToString == 0)
        {
            return "0.00";
        }
        else
        {
            return Show3Number(Math.Round(readyToString, 2));
        }
    }

    /// <summary>
    /// Keeps about three digits. Values of 100 or more are floored. Smaller values get a tiny
    /// offset so that ToString yields at least four characters before Substring(0, 4) cuts them, so
    /// 1.5 prints as '1.50' and 25 as '25.0'.
    /// </summary>
    private static string Show3Number(double number)
    {
        if (number >= 100f)
        {
            return System.Math.Floor(number).ToString();
        }
        else if (number >= 10f && number < 100f)
        {
            number = Math.Round(number, 2);
            number += 0.000000001f;
            return number.ToString().Substring(0, 4);
        }
        else
        {
            number += 0.0000001f;
            return number.ToString().Substring(0, 4);
        }
    }
    #endregion

    #region 系統＿BuffTimer時間格式
    /// <summary>
    /// BuffTimer時間格式
    /// </summary>
    /// <param name="totalSecond"></param>
    /// <returns></returns>
    public static string TimeString(int totalSecond)
    {
        // 3725 seconds gives 1 hour, 1 minute and 5 seconds and returns '1:01:05'. Hours are not
        // padded.
        int hours = totalSecond / 3600;
        int minutes = (totalSecond - hours * 60 * 60) / 60;
        int seconds = totalSecond - hours * 60 * 60 - minutes * 60;
        string m = minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
        string s = seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();
        return $"{hours.ToString()}:{m}:{s}";
    }
    #endregion

    #region 系統＿色碼 HEX 和 RGBA互換

    public static string ColorToHex(Color color)
    {
        // The Color32 conversion turns the 0 to 1 channels into bytes, and X2 writes each byte as
        // two uppercase hex digits, so opaque red becomes 'FF0000FF'.
        Color32 color32 = color;
        return color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + color32.a.ToString("X2");
    }

    /// <summary>
    /// Expects six or eight hex digits with no leading #. Six digits get alpha 255, so 'FF8000'
    /// gives (255, 128, 0, 255). Shorter text makes Substring throw.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            return new Color32(r, g, b, a);
        }
        return new Color32(r, g, b, 255);
    }
    #endregion
}
