// Stand-in for the AR glasses SDK: the glasses, the wand and the gameboard are devices this
// machine lacks. Their state is plain fields that the host or a test sets, and what is sent to
// the glasses is kept for them to read.
using UnityEngine;

namespace TiltFive
{
    public enum ControllerIndex { Right }

    public enum PlayerIndex { One }

    public enum GameboardType { GameboardType_None, GameboardType_LE, GameboardType_XE, GameboardType_XE_Raised }

    public static class Input
    {
        public enum WandButton { One, Two }

        // The wand's state; while it is not connected every read fails.
        public static bool WandConnected;
        public static float TriggerValue;
        public static bool ButtonOneDown, ButtonTwoDown;
        public static Vector2 StickTiltValue;

        public static bool TryGetTrigger(out float trigger, ControllerIndex controller, PlayerIndex player)
        {
            trigger = WandConnected ? TriggerValue : 0;
            return WandConnected;
        }

        public static bool TryGetButton(WandButton button, out bool pressed, ControllerIndex controller, PlayerIndex player)
        {
            pressed = WandConnected && (button == WandButton.One ? ButtonOneDown : ButtonTwoDown);
            return WandConnected;
        }

        public static bool TryGetStickTilt(out Vector2 stickTilt, ControllerIndex controller, PlayerIndex player)
        {
            stickTilt = WandConnected ? StickTiltValue : new Vector2(0, 0);
            return WandConnected;
        }
    }

    public static class Glasses
    {
        public enum AREyes { Both, Left, Right }

        // What was last sent to the glasses.
        public static AREyes EyeMode;
        public static float[] Adjustment;

        public static void SetSingleEyeMode(PlayerIndex player, AREyes eyes) => EyeMode = eyes;

        public static bool TrySetProjectorExtrinsicsAdjustment(PlayerIndex player, float[] quatAndPos)
        {
            Adjustment = (float[])quatAndPos.Clone();
            return true;
        }
    }

    public static class GameBoard
    {
        // The board type in view; null while the board cannot be read.
        public static GameboardType? Type;

        public static bool TryGetGameboardType(out GameboardType gameboardType)
        {
            gameboardType = Type ?? GameboardType.GameboardType_None;
            return Type != null;
        }
    }
}
