/*
 * String constants naming the regions of the packets dashboard. Each value equals its constant's
 * name, so code that refers to a region can use the constant instead of a literal.
 */
namespace PacketsModule.Views
{
	public class PacketsDashboardRegionNames
	{
		public const string PacketsFiltersViewRegion = "PacketsFiltersViewRegion";
		public const string PacketsMiniTreepieRegion = "PacketsMiniTreepieRegion";
		public const string PacketsProgressViewRegion = "PacketsProgressViewRegion";
		public const string PacketsRingInfoRegion = "PacketsRingInfoRegion";
		public const string PacketsSlidieComboRegion = "PacketsSlidieComboRegion";
		public const string PacketsSplitterRegion = "PacketsSplitterRegion";
		public const string PacketsTableRegion = "PacketsTableRegion";
		public const string PacketsTreepieSelectorRegion = "PacketsTreepieSelectorRegion";
	}
}
