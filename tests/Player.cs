// Runs the player program (stubs/Player) as a child process on a data folder of its own, and reads
// what it shows and what it saved.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public static class P
{
    public const string Tut = "Canvas/PopupTutorial/MainGroup/";
    public const string Top = "Canvas/TopCenterGroup/";
    public const string Test = "Canvas/TestGroup/";

    /// <summary>A first start and the five tutorial steps (README's example).</summary>
    public static readonly string[] Tutorial =
    {
        "tap Canvas/ButtonStart",
        "tap " + Tut + "ButtonNext", "wait 1",
        "tap " + Tut + "ImageClickStep2", "wait 1",
        "tap " + Tut + "ImageClickStep3", "wait 1",
        "drag " + Cat("Default_5") + " " + Sit("Default_6"),
        "tap Canvas/PopupNewCat/MainGroup/ButtonClose", "wait 1",
        "tap " + Tut + "ImageClickStep5",
    };

    private static readonly string Root = Path.Combine(Path.GetTempPath(), "cattests-" + Guid.NewGuid().ToString("N"));

    static P()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Root, true); } catch (IOException) { } };
    }

    /// <summary>A fresh data folder (fresh progress), removed when the test run ends.</summary>
    public static string NewDir()
    {
        string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>One run of the player on the data folder: the commands on stdin, stdout back.</summary>
    public static string Run(string dir, params object[] commands)
    {
        string exe = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        info.ArgumentList.Add(exe);
        info.Environment["PERSISTENT_DATA_PATH"] = dir;
        using Process p = Process.Start(info);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (string c in Flat(commands))
            p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(120000))
        {
            p.Kill(true);
            Assert.Fail("player timed out");
        }
        p.WaitForExit();
        string all = output.Result + err.Result;
        Assert.True(p.ExitCode == 0, "player failed:\n" + all);
        // a script's exception is printed by the player loop, which goes on; so is a command that names no object
        Assert.False(Regex.IsMatch(all, @"^(\w+Exception: |no object: |bad command: )", RegexOptions.Multiline), "script exception or bad command:\n" + all);
        return all;
    }

    public static IEnumerable<string> Flat(IEnumerable<object> items)
    {
        foreach (object o in items)
            if (o is string s)
                yield return s;
            else
                foreach (string t in Flat(((System.Collections.IEnumerable)o).Cast<object>()))
                    yield return t;
    }

    // ---- commands ----

    public static string Stand(string id) { return "CatObjectGroup/CatStand_" + id; }
    public static string Sit(string id) { return Stand(id) + "/CatSit"; }
    public static string Cat(string id) { return Sit(id) + "/Cat(Clone)"; }
    public static string Box(string id) { return Stand(id) + "/BoxSit/Box(Clone)"; }
    public static string Drag(string from, string to) { return "drag " + Cat(from) + " " + Sit(to); }
    public static string Popup(string name, string button = "ButtonClose") { return "Canvas/" + name + "/MainGroup/" + button; }

    /// <summary>A box of that level from the test panel, on the first empty stand.</summary>
    public static string[] Spawn(object level) { return new[] { "type " + Test + "InputFieldLv " + level, "tap " + Test + "ButtonSpawnCat" }; }

    /// <summary>Boxes of these levels opened one by one, onto stands Default_1, Default_2...</summary>
    public static IEnumerable<string> Cats(params int[] levels)
    {
        for (int i = 0; i < levels.Length; i++)
            foreach (string c in Spawn(levels[i]).Append("tap " + Box("Default_" + (i + 1))))
                yield return c;
    }

    public static object[] Times(int n, params object[] commands) { return Enumerable.Repeat<object>(commands, n).ToArray(); }

    // ---- what the scene showed ----

    public static List<string> Lines(string output, string path)
    {
        return output.Split('\n').Select(l => l.TrimEnd('\r'))
            .Where(l => l == path || l.StartsWith(path + "  ")).ToList();
    }

    /// <summary>The last line that show printed for the path.</summary>
    public static string Line(string output, string path)
    {
        List<string> lines = Lines(output, path);
        Assert.True(lines.Count > 0, "not shown: " + path + "\n" + output);
        return lines[lines.Count - 1];
    }

    public static bool Active(string output, string path) { return !Line(output, path).EndsWith("(inactive)"); }

    public static string Field(string line, string name)
    {
        int i = line.IndexOf("  " + name + "=");
        if (i < 0)
            return null;
        string rest = line.Substring(i + name.Length + 3);
        if (rest.StartsWith("\""))
            return rest.Substring(1, rest.IndexOf('"', 1) - 1);
        int end = rest.IndexOf("  ");
        return end < 0 ? rest : rest.Substring(0, end);
    }

    public static string Text(string output, string path) { return Field(Line(output, path), "text"); }
    public static string Sprite(string output, string path) { return Field(Line(output, path), "sprite"); }

    /// <summary>The cats on the board, stand id and level, as the last show CatObjectGroup printed them.</summary>
    public static List<(string Stand, int Level)> Board(string output)
    {
        string[] lines = output.Split('\n');
        int last = Array.LastIndexOf(lines, "CatObjectGroup");
        return lines.Skip(last + 1).Where(l => l.StartsWith("CatObjectGroup/CatStand_") && l.Contains("/CatSit/Cat(Clone)"))
            .Select(l => (l.Split('/')[1].Substring(9), int.Parse(Field(l, "state").Split('_')[0].Substring(2)))).ToList();
    }

    /// <summary>A number shown with a unit letter (1.26k, 3.00m...) as a number.</summary>
    public static double Num(string text)
    {
        string[] units = { "qt", "k", "m", "b", "t", "q" };
        double[] scale = { 1e18, 1e3, 1e6, 1e9, 1e12, 1e15 };
        for (int i = 0; i < units.Length; i++)
            if (text.EndsWith(units[i]))
                return double.Parse(text.Substring(0, text.Length - units[i].Length), CultureInfo.InvariantCulture) * scale[i];
        return double.Parse(text, CultureInfo.InvariantCulture);
    }

    // ---- what was saved ----

    public static Prefs Saved(string dir)
    {
        return JsonSerializer.Deserialize<Prefs>(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
    }
}

public class Prefs
{
    public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
    public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
    public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();

    public int Int(string key, int missing = 0) { return Ints.TryGetValue(key, out int v) ? v : missing; }
    public float Float(string key) { return Floats.TryGetValue(key, out float v) ? v : 0; }

    public JsonElement Json(string key) { return JsonDocument.Parse(Strings[key]).RootElement; }

    /// <summary>Stage1StandState as (state, box type, level) per stand.</summary>
    public List<(int State, int Type, int Level)> Stands()
    {
        return Json("Stage1StandState").GetProperty("StandStateList").EnumerateArray()
            .Select(e => (e.GetProperty("State").GetInt32(), e.GetProperty("BoxType").GetInt32(), e.GetProperty("Level").GetInt32())).ToList();
    }

    /// <summary>Stage1AchievementGetState: the four tier states of achievement k (0..5).</summary>
    public int[] Tiers(int k)
    {
        JsonElement e = Json("Stage1AchievementGetState").GetProperty("GetStateList")[k];
        return new[] { "Get1", "Get2", "Get3", "Get4" }.Select(n => e.GetProperty(n).GetInt32()).ToArray();
    }
}
