// Stand-in for the native plugins' utility (the store's review prompt), which can't be had here.
using System;

namespace VoxelBusters.NativePlugins
{
	public class Utility
	{
		public RateMyApp RateMyApp { get; } = new RateMyApp();
	}

	public class RateMyApp
	{
		public void AskForReviewNow()
		{
			Console.WriteLine("review prompt: asked the store for a review");
		}
	}
}
