// The native plugins stand-in's own internals: its answers come back after a while, as a store's or a
// service's would, through the engine stand-in's frame loop.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins.Internal
{
	public class DelayedAnswer : MonoBehaviour
	{
		private Action answer;

		public static void After(float seconds, Action answer)
		{
			DelayedAnswer delayed = new GameObject("native plugin answer").AddComponent<DelayedAnswer>();
			delayed.answer = answer;
			delayed.Invoke("Answer", seconds);
		}

		private void Answer()
		{
			answer();
			Destroy(gameObject);
		}
	}
}
