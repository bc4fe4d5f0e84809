// Stand-in for the anti-cheat Unity plug-in's cheating detector, which no registry serves: once started, the
// first obscured value found edited behind its back calls the callback, once.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class ObscuredCheatingDetector
	{
		private static Action callback;

		public static void StartDetection(Action callback)
		{
			ObscuredCheatingDetector.callback = callback;
		}

		internal static void Detected()
		{
			Action detected = callback;
			callback = null;
			detected?.Invoke();
		}
	}
}
