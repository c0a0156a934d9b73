// Stand-in for UnityEngine.Input, Touch and Screen: no device here, so no touch, key or click unless a test (or the player) sets one.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;
		static readonly bool[] s_MouseButtons = new bool[3];
		static readonly int[] s_MouseChangeFrame = { -2, -2, -2 };

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static bool GetMouseButton(int button) { return s_MouseButtons[button]; }
		// a change counts as this frame's press or release in the frame it is set and the frame after
		static bool ChangedNow(int button) { int f = s_MouseChangeFrame[button]; return Time.frameCount == f || Time.frameCount == f + 1; }
		public static bool GetMouseButtonDown(int button) { return s_MouseButtons[button] && ChangedNow(button); }
		public static bool GetMouseButtonUp(int button) { return !s_MouseButtons[button] && ChangedNow(button); }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }

		// not Unity API: how a test or the player feeds input to the stand-in
		public static void SetTouches(params Touch[] touches) { s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			s_MousePosition = position;
			if (s_MouseButtons[button] == pressed) return;
			s_MouseButtons[button] = pressed;
			s_MouseChangeFrame[button] = Time.frameCount;
		}

		internal static void Reset()
		{
			s_Touches = new Touch[0];
			s_MousePosition = Vector3.zero;
			for (int i = 0; i < s_MouseButtons.Length; i++) { s_MouseButtons[i] = false; s_MouseChangeFrame[i] = -2; }
			Screen.SetResolution(640, 1136, true);
		}
	}

	public sealed class Screen
	{
		static int s_Width = 640, s_Height = 1136; // Input.Reset sets them back

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; }
	}
}
