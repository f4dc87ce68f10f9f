// Stand-in for the XInput gamepad library: a device, not rebuilt. No pad is attached, so a
// vibration goes nowhere.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		public static void SetVibration(PlayerIndex p, float leftMotor, float rightMotor) { }
	}
}
