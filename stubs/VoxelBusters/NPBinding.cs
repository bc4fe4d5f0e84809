// Stand-in for the native plugins' entry point and settings (NPBinding, NPSettings), which no registry serves.
using VoxelBusters.NativePlugins;

public class NPBinding
{
	public static Billing Billing { get; private set; } = new Billing();
	public static GameServices GameServices { get; private set; } = new GameServices();
	public static Utility Utility { get; private set; } = new Utility();
}

namespace VoxelBusters.NativePlugins
{
	/// <summary>What the project's settings hold; the scene fills it.</summary>
	public class NPSettings
	{
		public static BillingSettings Billing { get; private set; } = new BillingSettings();
	}

	public class BillingSettings
	{
		public BillingProduct[] Products { get; set; } = new BillingProduct[0];
	}
}
