// The jobs, run through the scripts as the host example joins them. The devices' state is
// static, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using TiltFive;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh Scene, whose constructor resets the static wand, board and glasses
/// state, then feeds it frame lines the way the host does and checks Describe, StatusText or the
/// static Glasses fields. Because that state is shared, parallel runs are turned off. InStage
/// reaches a stage with one trigger pull and release per stage, and Sent lays out the array the
/// glasses are expected to receive.
/// </summary>
public class JobTests
{
    /// <summary>
    /// For each eye this holds an identity quaternion (x, y, z, w = 0, 0, 0, 1) followed by three
    /// zero position values, left eye first.
    /// </summary>
    static readonly float[] Zero = { 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 };

    /// <summary>
    /// Keeps the text before the first " | " of Describe, which lists the active objects in field
    /// order.
    /// </summary>
    static string Active(Scene scene) => scene.Describe().Split(" | ")[0];

    static float[] Sent(Quaternion left, Quaternion right) =>
        new[] { left.x, left.y, left.z, left.w, 0, 0, 0, right.x, right.y, right.z, right.w, 0, 0, 0 };

    /// <summary>
    /// Each release frame is needed because a held pull advances only once, so InStage(2) takes two
    /// full pull and release pairs.
    /// </summary>
    static Scene InStage(int stage)
    {
        var scene = new Scene();
        for (int i = 0; i < stage; i++)
        {
            scene.Frame("1 0 0 0 0");
            scene.Frame("0 0 0 0 0");
        }
        return scene;
    }

    [Fact]
    public void EachTriggerPullAdvancesOneStageAndWrapsPastTheIntro()
    {
        var scene = new Scene();
        Assert.Equal("active: stage1Instructions LECorners", Active(scene));
        Assert.Equal(Zero, Glasses.Adjustment);

        var eyes = new[] { Glasses.AREyes.Right, Glasses.AREyes.Left, Glasses.AREyes.Both, Glasses.AREyes.Right };
        for (int i = 0; i < 4; i++)
        {
            // A pull held for two frames advances once; half travel and a failed read release it.
            scene.Frame("1 0 0 0 0");
            scene.Frame("1 0 0 0 0");
            scene.Frame(i % 2 == 0 ? "0.5 0 0 0 0" : "");
            // Trace: i = 0, 1, 2 give stages 2, 3 and 4, and i = 3 gives 3 % 3 + 2 = 2, so a pull
            // in stage 4 goes back to stage 2 and not to the intro.
            Assert.Equal($"active: stage{i % 3 + 2}Instructions LECorners", Active(scene));
            Assert.Equal(eyes[i], Glasses.EyeMode);
        }
    }

    [Fact]
    public void TheStatusTextNamesTheStage()
    {
        var scene = new Scene();
        var shown = new List<string> { scene.StatusText.text };
        for (int i = 0; i < 4; i++)
        {
            scene.Frame("1 0 0 0 0");
            scene.Frame("");
            shown.Add(scene.StatusText.text);
        }
        Assert.Equal(new[] { "intro", "right eye", "left eye", "both eyes", "right eye" }, shown);
    }

    [Fact]
    public void ButtonsRollAndTheStickTurnsTheEyeBeingTuned()
    {
        var scene = InStage(1);
        scene.Frame("0 1 0 0 0");
        scene.Frame("0 1 0 0 0");
        scene.Frame("0 0 1 0 0");
        // Two frames of button one and one frame of button two leave one net step, which is
        // expected as 0.02 degrees of roll on the right eye.
        Assert.Equal(Sent(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 0.02f)), Glasses.Adjustment);

        scene.Frame("1 0 0 0 0");
        scene.Frame("0 0 0 1 1");
        Assert.Equal(Sent(Quaternion.Euler(0.02f, -0.02f, 0), Quaternion.Euler(0, 0, 0.02f)), Glasses.Adjustment);
    }

    [Fact]
    public void InputThatChangesNothingLeavesTheAdjustment()
    {
        // In the intro nothing is sent.
        var scene = new Scene();
        // The constructor already sent Zero, so clearing the field makes any send in the next
        // frame visible.
        Glasses.Adjustment = null;
        scene.Frame("0 1 0 1 1");
        Assert.Null(Glasses.Adjustment);

        // Both buttons cancel out, the stick within the dead zone and a failed read don't move.
        scene = InStage(2);
        scene.Frame("0 1 1 0.19 -0.19");
        scene.Frame("");
        Assert.Equal(Zero, Glasses.Adjustment);
    }

    [Fact]
    public void EitherButtonInTheLastStageQuits()
    {
        var log = new StringWriter();
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        // Three pull and release pairs reach stage 4, and button two then quits. Run stops before
        // the seventh line, so it prints the initial description plus six frames, seven lines in
        // all.
        Scene.Run(new StringReader("1 0 0 0 0\n0 0 0 0 0\n1 0 0 0 0\n0 0 0 0 0\n1 0 0 0 0\n0 0 1 0 0\n1 0 0 0 0\n"), output);
        Console.SetOut(stdout);

        Assert.Equal("Application quit requested" + Environment.NewLine, log.ToString());
        Assert.Equal(7, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void TheCornersFollowTheBoardRead()
    {
        var scene = new Scene();
        scene.Frame("0 0 0 0 0 XE");
        Assert.Equal("active: stage1Instructions XEFlatCorners", Active(scene));
        scene.Frame("0 0 0 0 0 XE_Raised");
        Assert.Equal("active: stage1Instructions XERaisedCorners", Active(scene));
        // A frame with no board type leaves the corners as they were last read.
        scene.Frame("0 0 0 0 0");
        Assert.Equal("active: stage1Instructions XERaisedCorners", Active(scene));
        scene.Frame("0 0 0 0 0 None");
        Assert.Equal("active: stage1Instructions LECorners", Active(scene));
    }
}
