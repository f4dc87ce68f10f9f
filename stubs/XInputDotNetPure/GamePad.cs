// Stand-in for the XInput gamepad library: a device, not rebuilt. It keeps the last vibration set
// on each pad.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		static readonly float[,] motors = new float[4, 2];
		public static void SetVibration(PlayerIndex p, float leftMotor, float rightMotor) {
			motors[(int)p, 0] = leftMotor;
			motors[(int)p, 1] = rightMotor;
		}
		/// <summary>The last vibration set on a pad's left and right motors.</summary>
		public static float LeftMotor(PlayerIndex p) { return motors[(int)p, 0]; }
		public static float RightMotor(PlayerIndex p) { return motors[(int)p, 1]; }
	}
}
