/*
 * Builds the nodes and links of the status floor diagram on top of BaseDiagramViewModel, using the
 * status view model passed in as context. Device nodes are DeviceNodeViewModel instances bound to
 * their device. Child-device links run from the network device's node to the child's node. Network
 * links are created only when both endpoints already have nodes. The three device commands are
 * forwarded from StatusViewModel so diagram templates can bind to them.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls
{
	public class StatusDiagramViewModel : BaseDiagramViewModel
	{
		/// <summary>
		/// This is a hard cast: the context given to the base must be a StatusViewModel, or the
		/// forwarded commands throw.
		/// </summary>
		private StatusViewModel _statusVM => (StatusViewModel)_contextVM;

		public RelayCommand<DeviceViewModel> ShowDeviceInfo => _statusVM.ShowDeviceInfo;

		public RelayCommand<DeviceViewModel> ShowDeviceValues => _statusVM.ShowDeviceValues;

		public RelayCommand<DeviceViewModel> ShowDeviceCommandDialog => _statusVM.ShowDeviceCommands;

		public StatusDiagramViewModel(StatusViewModel statusVM, IDialogService dialogService)
			: base(statusVM, dialogService)
		{

		}

		protected override BaseDeviceNodeViewModel CreateDeviceNodeVM(DeviceViewModel device)
		{
			var nodeVM = new DeviceNodeViewModel(_statusVM);
			nodeVM.SetDevice(device);

			return nodeVM;
		}

		/// <summary>
		/// The child device link always starts at the node of its network device and ends at the
		/// child device's node.
		/// </summary>
		protected override LinkViewModel CreateChildDeviceLinkVM(ChildDeviceViewModel childDevice, string networkDeviceNodeID)
		{
			var linkVM = FloorDiagramControlHelper.CreateStatusFieldLink(null,
				sourceNodeID: networkDeviceNodeID,
				targetNodeID: FloorDiagramControlHelper.GetNodeID(childDevice),
				device: childDevice);

			return linkVM;
		}

		protected override LinkViewModel CreateNetworkDeviceLinkVM(NetworkDeviceLinkViewModel link)
		{
			LinkViewModel linkVM = null;

			string sourceID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.SourceNetworkDeviceID);
			// Matches by ID against nodes already created, so device nodes must exist before
			// network links are built; otherwise the link is skipped.
			var srcNodes = _deviceNodes.Where(n => n.ID == sourceID);
			string targetID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(link.TargetNetworkDeviceID);
			var trgNodes = _deviceNodes.Where(n => n.ID == targetID);
			if (srcNodes.Count() > 0 && trgNodes.Count() > 0)
			{
				// ChildDevices of CollectorType=Cable for example do not have a Node
				linkVM = FloorDiagramControlHelper.CreateStatusNetworkLink(null,
				sourceNodeID: sourceID,
				targetNodeID: targetID,
				linkVM: link);
			}

			// Null when either endpoint has no node.
			return linkVM;
		}
	}
}
