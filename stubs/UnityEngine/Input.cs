// Stand-in for the Unity engine's Input: one pointer (mouse button 0 / one touch) fed by EngineHost.SetTouch and
// taken over at the start of each frame; no keyboard.
namespace UnityEngine
{
	public static class Input
	{
		static bool s_held;
		static bool s_down;
		static bool s_up;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return s_held ? 1 : 0; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetKey(string name) { return false; }

		internal static void apply(Vector3 position, bool held)
		{
			s_down = held && !s_held;
			s_up = !held && s_held;
			s_held = held;
			mousePosition = position;
		}
	}
}
