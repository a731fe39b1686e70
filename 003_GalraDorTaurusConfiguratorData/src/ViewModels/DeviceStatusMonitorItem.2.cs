using System.Linq;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// The base type for all items posted to BackgroundWorker during execution of
	///  datatable and device status monitoring process in <see cref="MobileSystemViewModel.RunDeviceMonitoring"/>
	/// </summary>
	/// <remarks>
	/// This type embeds the virtual datatable id and the row index where the device's data available
	/// in the datatable.
	/// <p>
	///  So, monitoring process always posts device status data to the BackgroundWorker instance
	///  in a type derives from this base type.
	/// </p>
	/// </remarks>
	public abstract class DeviceStatusMonitorItem
	{
		/// <summary>
		/// Identifies the virtual data table and row holding this device's data; derived types set
		/// both.
		/// </summary>
		public VirtualTableID TableID { get; protected set; }

		public ushort RowIndex { get; protected set; }

		protected DeviceStatusMonitorItem()
		{
			/* Nothing to do */
		}
	}
}
