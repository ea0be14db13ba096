// Stand-ins for three plug-ins: UnbiasedTime (the cheat-proof clock; the player moves it on for an
// app pause, and it never goes back: the offset is kept across starts in UnbiasedTime.txt under
// persistentDataPath), NativeShare (the share sheet; it prints the file it shares) and
// UnityEngine.Advertisements (the ad service; the ad plays to its end).
using System;
using System.Globalization;
using System.IO;

public class UnbiasedTime
{
    private static UnbiasedTime instance;
    private TimeSpan offset;

    private static string FilePath
    {
        get { return Path.Combine(UnityEngine.Application.persistentDataPath, "UnbiasedTime.txt"); }
    }

    public static UnbiasedTime Instance
    {
        get { return instance ?? (instance = new UnbiasedTime()); }
    }

    private UnbiasedTime()
    {
        if (File.Exists(FilePath))
            offset = TimeSpan.FromSeconds(double.Parse(File.ReadAllText(FilePath), CultureInfo.InvariantCulture));
    }

    public DateTime Now()
    {
        return DateTime.Now + offset;
    }

    /// <summary>Moves the clock on by the time the app spent in the background.</summary>
    public void MoveOn(double seconds)
    {
        offset += TimeSpan.FromSeconds(seconds);
        File.WriteAllText(FilePath, offset.TotalSeconds.ToString("R", CultureInfo.InvariantCulture));
    }
}

public static class NativeShare
{
    public static void Share(string filePath, string subject, string text, bool isImage, string authority)
    {
        Console.WriteLine("share: " + filePath);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The stand-in ad plays to its end at once.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
