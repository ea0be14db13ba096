// Stands in for the Unity player: registers the build's two scenes, loads scene 0, then runs frames
// and reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Encoding.UTF8;
        Engine.RegisterScene(0, TitleScene.Build);
        Engine.RegisterScene(1, StageScene.Build);
        Engine.LoadFirstScene();
        Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            try
            {
                if (line.Length > 0)
                    Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException)
            {
                Console.WriteLine("bad command: " + line);
            }
            PlayerPrefs.Save();
        }
        Engine.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
        return 0;
    }

    private static void Frame()
    {
        Engine.Step(1f / Application.targetFrameRate);
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "drag" || words[0] == "type")
            words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        GameObject target = null;
        if (words[0] == "tap" || words[0] == "drag" || words[0] == "type" || (words[0] == "show" && arg != null))
        {
            target = Scene.Find(arg);
            if (target == null)
            {
                Console.WriteLine("no object: " + arg);
                return;
            }
        }
        switch (words[0])
        {
            case "tap":
                bool reached = target.GetComponent<RectTransform>() != null
                    ? Engine.Tap(target)
                    : Engine.Mouse(target, "OnMouseDown") && Engine.Mouse(target, "OnMouseUp");
                if (!reached)
                    Console.WriteLine("not reachable: " + arg);
                break;
            case "drag":
                GameObject to = words.Length > 2 ? Scene.Find(words[2]) : null;
                if (to == null)
                {
                    Console.WriteLine("no object: " + (words.Length > 2 ? words[2] : string.Empty));
                    return;
                }
                Engine.Mouse(target, "OnMouseDown");
                Engine.SetMousePosition(Camera.main.WorldToScreenPoint(to.transform.position));
                Engine.Mouse(target, "OnMouseDrag");
                Engine.Mouse(target, "OnMouseUp");
                break;
            case "type":
                target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "wait":
                int frames = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * Application.targetFrameRate);
                for (int i = 1; i < frames && !Engine.QuitRequested; i++)
                    Frame();
                break;
            case "pause":
                Engine.Broadcast("OnApplicationPause", true);
                UnbiasedTime.Instance.MoveOn(double.Parse(arg, CultureInfo.InvariantCulture));
                Engine.Broadcast("OnApplicationPause", false);
                break;
            case "show":
                foreach (GameObject root in target != null ? new[] { target } : Engine.Roots().ToArray())
                    Scene.Show(root);
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Engine.EndOfFrame();
        Frame();
    }
}
