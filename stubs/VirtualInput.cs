// Stand-in for the touch-control asset's VirtualInput: axes and buttons that the on-screen controls set.
public static class VirtualInput {
	public enum Axis { Horizontal, Vertical }
	public enum Button { Gas, Break, Action, Leftward, Rightward, Action2, Jump }

	private static float[] axes = new float[2];
	private static bool[] buttons = new bool[7];

	public static void SetAxis(Axis axis, float value) {
		axes[(int)axis] = value;
	}

	public static float GetAxis(Axis axis) {
		return axes[(int)axis];
	}

	public static void SetButton(Button button, bool pressed) {
		buttons[(int)button] = pressed;
	}

	public static bool GetButton(Button button) {
		return buttons[(int)button];
	}
}
