using UnityEngine;

namespace ProfilerUtils
{
	/// <summary>
	/// Frames drawn per second, measured over each half second of unscaled time.
	/// </summary>
	public class FPSCounter : MonoBehaviour
	{
		private const float MEASURE_TIME = 0.5f;

		private int frames;
		private float elapsed;
		private int fps;

		public int FPS
		{
			get { return fps; }
		}

		private void Update()
		{
			frames++;
			elapsed += Time.unscaledDeltaTime;
			if (elapsed >= MEASURE_TIME)
			{
				fps = Mathf.RoundToInt(frames / elapsed);
				frames = 0;
				elapsed = 0f;
			}
		}
	}
}
