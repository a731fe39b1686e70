/*
 * Keeps a status-diagram node positioned with its device. SetDevice moves the PropertyChanged
 * subscription from any previous device to the new one, and the handler copies OffsetX and OffsetY
 * onto the node as they change.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Syncfusion.UI.Xaml.Diagram;
using System.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls
{
	public class DeviceNodeViewModel : BaseDeviceNodeViewModel
	{
		private const NodeConstraints NODE_CONSTRAINTS = (NodeConstraints)1881875160113UL;

		private StatusViewModel _statusVM => _context as StatusViewModel;

		public DeviceNodeViewModel(StatusViewModel statusVM)
			: base(statusVM)
		{
			Constraints = NODE_CONSTRAINTS;
		}

		protected override string MultiFloorAnnotationTemplateKey => "statusMultiFloorAnnotationTemplate";

		/// <summary>
		/// Other property names are ignored, so only position changes move the node.
		/// </summary>
		private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is DeviceViewModel device)
			{
				switch (e.PropertyName)
				{
					case "OffsetX": this.OffsetX = device.OffsetX; break;
					case "OffsetY": this.OffsetY = device.OffsetY; break;
				}
			}
		}

		public override void SetDevice(DeviceViewModel device)
		{
			Debug.Assert(device != null);

			// Detaching first stops a reused node from following a device it no longer shows.
			if (Content is DeviceViewModel oldDevice)
			{
				oldDevice.PropertyChanged -= Device_PropertyChanged;
			}

			base.SetDevice(device);

			device.PropertyChanged += Device_PropertyChanged;
		}
	}
}
