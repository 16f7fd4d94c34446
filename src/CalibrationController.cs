/*
 * Lets the player tune each projector's rotation offset on player one's glasses with the right
 * wand, then sends the result to the glasses. Each trigger press moves to the next stage, which
 * updates the status text, the instruction objects and which eyes display. In the eye stages,
 * buttons One and Two change roll and the stick changes pitch and yaw of that stage's eye, adding
 * to Euler angles kept in fields. After any change outside the intro, both eyes' angles are turned
 * into quaternions and sent together. In the both-eyes stage, either button quits the application.
 */
using UnityEngine;
using TiltFive;
using System;
using static TiltFive.Input;

public class CalibrationController : MonoBehaviour
{
    private Vector3 positionAdjustment = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 leftRotationAdjustment = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 rightRotationAdjustment = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Degrees added per frame while a button or the stick is held, since Quaternion.Euler reads
    /// degrees; holding for 60 frames moves 1.2 degrees.
    /// </summary>
    float deltaPerTick = 0.02f;
    /// <summary>
    /// Stick axes under this magnitude count as zero; above it only the sign is used, so the rate
    /// does not grow with tilt.
    /// </summary>
    float deadZone = 0.2f;

    /// <summary>
    /// Lets the stage advance once per trigger press rather than on every frame the trigger is
    /// held.
    /// </summary>
    bool triggerWasDown = false;

    int calibrationStage = 0; // 0: intro; 1: right eye; 2: left eye; 3: both eyes

    [SerializeField]
    GameObject stage1Instructions, stage2Instructions, stage3Instructions, stage4Instructions;


    /// <summary>
    /// Sends the starting zero angles, which Quaternion.Euler turns into identity rotations for
    /// both eyes.
    /// </summary>
    void Start()
    {
        UpdateInstructionVisibility();
        UpdateExtrinsicsOffset();
        UpdateText();
    }

    void UpdateInstructionVisibility()
    {
        stage1Instructions.SetActive(calibrationStage == 0);
        stage2Instructions.SetActive(calibrationStage == 1);
        stage3Instructions.SetActive(calibrationStage == 2);
        stage4Instructions.SetActive(calibrationStage == 3);
    }

    void Update()
    {
        // A failed read is handled like a released trigger, which clears the latch.
        if (TiltFive.Input.TryGetTrigger(out float trigger,
            ControllerIndex.Right, PlayerIndex.One) && trigger > 0.5)
        {
            if (!triggerWasDown)
            {
                triggerWasDown = true;
                calibrationStage++;
                // Wraps to 1, not 0, so the intro only appears at launch and later cycles go
                // right, left, both.
                if (calibrationStage == 4)
                {
                    calibrationStage = 1;
                }

                UpdateText();
                UpdateInstructionVisibility();
                UpdateEnabledEyes();
            }
        } else
        {
            triggerWasDown = false;
        }

        bool updated = false;
        // Both reads must succeed before either button is used.
        if ((TryGetButton(WandButton.One,
            out bool oneDown, ControllerIndex.Right, PlayerIndex.One)
            && TryGetButton(WandButton.Two,
            out bool twoDown, ControllerIndex.Right, PlayerIndex.One)) &&
            (oneDown | twoDown))
        {

            // Rotational adjustments
            int buttonDelta = (oneDown ? 1 : 0) + (twoDown ? -1 : 0);

            // buttonDelta is +1 for One, -1 for Two, and 0 when both are held, yet updated is
            // still set.
            switch (calibrationStage)
            {
                case 1:
                    rightRotationAdjustment.z += deltaPerTick * buttonDelta;
                    break;
                case 2:
                    leftRotationAdjustment.z += deltaPerTick * buttonDelta;
                    break;
                case 3:
                    // In stage 3 either button quits, so the both-eyes view ends the session.
                    UnityEngine.Debug.Log("Application quit requested");
                    Application.Quit();
                    break;
                default:
                    break;
            }

            updated = true;
        }

        if (TiltFive.Input.TryGetStickTilt(out Vector2 stickTilt,
            ControllerIndex.Right, PlayerIndex.One))
        {
            // With deadZone 0.2, a tilt of 0.15 gives 0 and -0.6 gives -1.
            int xSign = Math.Abs(stickTilt.x) < deadZone ? 0 : stickTilt.x > 0 ? 1 : -1;
            int ySign = Math.Abs(stickTilt.y) < deadZone ? 0 : stickTilt.y > 0 ? 1 : -1;

            if (xSign != 0 || ySign != 0)
            {
                switch (calibrationStage)
                {
                    case 1:
                        // Tilting right gives xSign 1 and lowers yaw by 0.02 degrees; tilting up
                        // raises pitch by 0.02.
                        rightRotationAdjustment.y += deltaPerTick * -xSign;
                        rightRotationAdjustment.x += deltaPerTick * +ySign;
                        break;
                    case 2:
                        leftRotationAdjustment.y += deltaPerTick * -xSign;
                        leftRotationAdjustment.x += deltaPerTick * +ySign;
                        break;
                    default:
                        break;
                }

                updated = true;
            }
        }

        // In stage 0 no angle changes, so nothing is sent.
        if (updated && calibrationStage != 0)
        {
            UpdateExtrinsicsOffset();
        }
    }

    void UpdateText()
    {
        // The object is looked up by name on each call; if none exists, the text is left
        // unchanged.
        GameObject go = GameObject.Find("StatusText");
        if (go != null)
        {
            var tmpText = go.GetComponent<TMPro.TMP_Text>();
            // The index is the stage, which Update keeps from 0 to 3.
            tmpText.text = new[] { "intro", "right eye", "left eye", "both eyes" }[calibrationStage];
        }
    }

    void UpdateEnabledEyes()
    {
        switch (calibrationStage)
        {
            case 0:
                Glasses.SetSingleEyeMode(PlayerIndex.One, Glasses.AREyes.Both);
                break;
            case 1:
                Glasses.SetSingleEyeMode(PlayerIndex.One, Glasses.AREyes.Right);
                break;
            case 2:
                Glasses.SetSingleEyeMode(PlayerIndex.One, Glasses.AREyes.Left);
                break;
            case 3:
                Glasses.SetSingleEyeMode(PlayerIndex.One, Glasses.AREyes.Both);
                break;
            default:
                break;
        }
    }

    void UpdateExtrinsicsOffset()
    {

        Quaternion leftRotationQ = Quaternion.Euler(
            leftRotationAdjustment.x,
            leftRotationAdjustment.y,
            leftRotationAdjustment.z);
        Quaternion rightRotationQ = Quaternion.Euler(
            rightRotationAdjustment.x,
            rightRotationAdjustment.y,
            rightRotationAdjustment.z);

        // Layout is left x, y, z, w, then three position values, then the same for the right eye;
        // position is sent as zero.
        float[] quatAndPos =
        {
            leftRotationQ.x, leftRotationQ.y, leftRotationQ.z, leftRotationQ.w,
            0, 0, 0,
            rightRotationQ.x, rightRotationQ.y, rightRotationQ.z, rightRotationQ.w,
            0, 0, 0
        };

        Glasses.TrySetProjectorExtrinsicsAdjustment(PlayerIndex.One, quatAndPos);
    }
}
