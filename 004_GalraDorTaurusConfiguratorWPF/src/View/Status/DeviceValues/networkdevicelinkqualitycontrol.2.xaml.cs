/*
 * Extension methods that build channel A and B noise labels from a device's number; for example,
 * number 3 gives "3A" and "3B".
 */
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
	static class NetworkLinkQualityHelper
	{
		public static string GetBackgroundNoiseALabel(this SelectableNetworkDevice device)
		{
			return device.Number.ToString() + "A";
		}
		public static string GetBackgroundNoiseBLabel(this SelectableNetworkDevice device)
		{
			return device.Number.ToString() + "B";
		}
	}
}
