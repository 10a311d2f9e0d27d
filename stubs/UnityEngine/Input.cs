// Stand-in for UnityEngine.Input, Touch and TouchPhase: no keys; the touches are the host's finger (FrameLoop.Touches), and the
// first touch is mouse button 0, as the engine reports it on a phone.
namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get { return FrameLoop.Touches.Length > 0 ? (Vector3)FrameLoop.Touches[0].position : Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return FrameLoop.Touches.Length; } }
		public static Touch[] touches { get { return FrameLoop.Touches; } }
		public static Touch GetTouch(int index) { return FrameLoop.Touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return FirstTouch(button) && FrameLoop.Touches[0].phase < TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return FirstTouch(button) && FrameLoop.Touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return FirstTouch(button) && FrameLoop.Touches[0].phase >= TouchPhase.Ended; }
		static bool FirstTouch(int button) { return button == 0 && FrameLoop.Touches.Length > 0; }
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
