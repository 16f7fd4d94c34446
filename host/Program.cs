// The host example plays the engine's part: it builds the scene, calls Start, then one Update a
// frame with the wand and gameboard state read from each line of standard input, and prints what
// the scene and the glasses show. It stops at the end of input or when a quit is asked for.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TiltFive;
using TMPro;
using UnityEngine;

Scene.Run(Console.In, Console.Out);

public class Scene
{
    static readonly string[] fields =
    {
        "stage1Instructions", "stage2Instructions", "stage3Instructions", "stage4Instructions",
        "LECorners", "XEFlatCorners", "XERaisedCorners",
    };

    readonly GameObject[] objects;
    readonly CalibrationController calibration;
    readonly CornersSwitcher corners;
    public readonly TMP_Text StatusText;

    public Scene()
    {
        GameObject.UnloadScene();
        Application.QuitRequested = false;
        Input.WandConnected = false;
        GameBoard.Type = null;
        Glasses.EyeMode = Glasses.AREyes.Both;
        Glasses.Adjustment = null;

        StatusText = new GameObject("StatusText").AddComponent<TMP_Text>();
        calibration = new GameObject("CalibrationController").AddComponent<CalibrationController>();
        corners = new GameObject("CornersSwitcher").AddComponent<CornersSwitcher>();
        objects = fields.Select(name => new GameObject(name)).ToArray();
        foreach (var o in objects)
        {
            object script = o.name.EndsWith("Corners") ? corners : calibration;
            script.GetType().GetField(o.name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, o);
        }
        Call(calibration, "Start");
        Call(corners, "Start");
    }

    static void Call(object script, string message) =>
        script.GetType().GetMethod(message, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null);

    // One frame: "trigger one two stickX stickY board", e.g. "1 0 0 0 0 XE"; without the board
    // type the board can't be read, and on an empty line neither the wand nor the board can.
    public void Frame(string line)
    {
        var f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.WandConnected = f.Length >= 5;
        if (Input.WandConnected)
        {
            Input.TriggerValue = float.Parse(f[0], CultureInfo.InvariantCulture);
            Input.ButtonOneDown = f[1] == "1";
            Input.ButtonTwoDown = f[2] == "1";
            Input.StickTiltValue = new Vector2(
                float.Parse(f[3], CultureInfo.InvariantCulture), float.Parse(f[4], CultureInfo.InvariantCulture));
        }
        GameBoard.Type = f.Length > 5 ? Enum.Parse<GameboardType>("GameboardType_" + f[5]) : null;
        Call(calibration, "Update");
        Call(corners, "Update");
    }

    public string Describe() =>
        $"active: {string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name))}" +
        $" | eyes: {Glasses.EyeMode} | status: {StatusText.text}" +
        $" | sent: {string.Join(" ", Glasses.Adjustment.Select(v => v.ToString("0.######", CultureInfo.InvariantCulture)))}";

    public static void Run(TextReader input, TextWriter output)
    {
        var scene = new Scene();
        output.WriteLine(scene.Describe());
        string line;
        while (!Application.QuitRequested && (line = input.ReadLine()) != null)
        {
            scene.Frame(line);
            output.WriteLine(scene.Describe());
        }
    }
}
