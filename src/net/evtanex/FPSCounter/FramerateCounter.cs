using UnityEngine;
using net.evtanex.Singleton;

namespace net.evtanex.FPSCounter
{
	/// <summary>
	/// Frames per second, measured over half-second spans of real time.
	/// </summary>
	public class FramerateCounter : SingletonBase {

		public float currentFrameRate;

		const float Interval = 0.5f;
		int frames;
		float elapsed;

		void Update () {
			frames++;
			elapsed += Time.unscaledDeltaTime;
			if (elapsed >= Interval) {
				currentFrameRate = frames / elapsed;
				frames = 0;
				elapsed = 0f;
			}
		}

		public override void Elect () {
			// The elected counter must run to keep currentFrameRate current.
			enabled = true;
		}
	}
}
