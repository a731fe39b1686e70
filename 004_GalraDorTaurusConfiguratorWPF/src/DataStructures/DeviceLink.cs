/*
 * Describes one drawn connection between two devices by zero-based node index, with one-based
 * numbers derived, plus highlight flags and a drawing order.
 */
namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class DeviceLink
	{
		public int SourceNodeIndex { get; set; }
		public int SourceNodeNumber => SourceNodeIndex + 1;
		public int TargetNodeIndex { get; set; }
		public int TargetNodeNumber => TargetNodeIndex + 1;
		public int ZIndex { get; set; }
		public bool IsOnPrimaryPath { get; set; }
		public bool IsOnSecondaryPath { get; set; }
		public bool IsBidirectional { get; set; }
	}
}
