// Stand-in for UnityEngine.Input, Touch and TouchPhase: no mouse or keys; the touches are the host's finger (FrameLoop.Touches).
namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return FrameLoop.Touches.Length; } }
		public static Touch[] touches { get { return FrameLoop.Touches; } }
		public static Touch GetTouch(int index) { return FrameLoop.Touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public struct Touch
	{
		public Vector2 position;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
