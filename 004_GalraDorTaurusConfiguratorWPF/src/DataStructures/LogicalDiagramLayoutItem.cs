/*
 * One tree node's layout state: the device index, a horizontal slot, a depth row, and a pending
 * shift (Mod) still to be passed down to its descendants.
 */
namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class LogicalDiagramLayoutItem
	{
		public int DeviceIndex { get; private set; }
		public double LayoutX { get; internal set; }
		public int LayoutY { get; internal set; }
		internal double Mod { get; set; }

		public LogicalDiagramLayoutItem(int deviceIndex)
		{
			DeviceIndex = deviceIndex;
			LayoutX = -1;
			LayoutY = 0;
			Mod = 0;
		}
	}
}
