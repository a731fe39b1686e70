using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// Display state for one direct link between two network devices; the link endpoints live in
	/// the shared model, while denial, route highlighting and link quality are kept only on this
	/// view model.
	/// </summary>
	public class NetworkDeviceLinkViewModel: ObservableObject
	{
		/// <summary>
		/// Gets the model instance shared with several other users.
		/// </summary>
		public NetworkDeviceLinkModel Model { get; private set; }

		/// <summary>
		/// Gets the source network device ID of the direct route passed to the SS.
		/// </summary>
		/// <remarks>
		/// <see cref="Model"/> contains the real info.
		/// </remarks>
		public int SourceNetworkDeviceID => this.Model.SourceNetworkDeviceID;

		/// <summary>
		/// Gets the destination network device ID of the direct route passed to the SS.
		/// </summary>
		/// <remarks>
		/// <see cref="Model"/> contains the real info.
		/// </remarks>
		public int TargetNetworkDeviceID => this.Model.TargetNetworkDeviceID;

		/// <summary>
		/// Gets the parent system.
		/// </summary>
		public SystemViewModel System { get; private set; }

		/// <summary>
		/// Gets whether or not this link is experienced as a denied link by the FCP.
		/// </summary>
		/// <remarks>
		/// If this property value is set to true, the view should give the user a chance
		/// to see any routes connected to this link by clicking or double clicking on it.
		/// <p>
		///  Incorrect route determination is using the real distance for routing 
		///  and not the effective distance.
		/// </p>
		/// </remarks>
		public bool IsDenied { get; private set; }

		public bool IsPrimary
		{
			get => this._isPrimary;
			set => SetProperty(ref this._isPrimary, value);
		}
		private bool _isPrimary;

		public bool IsSecondary
		{
			get => this._isSecondary;
			set => SetProperty(ref this._isSecondary, value);
		}
		private bool _isSecondary;

		public LinkQuality LinkQuality
		{
			get => this._linkQuality;
			set => SetProperty(ref this._linkQuality, value);
		}
		private LinkQuality _linkQuality;
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkDeviceLinkViewModel"/> class.
		/// </summary>
		/// <param name="system">A reference to the parent system.</param>
		/// <param name="model">A reference to the <see cref="NetworkDeviceLinkModel"/> instance.</param>
		/// <param name="isDenied">Value of the <see cref="IsDenied"/> property. Default is false.</param>
		public NetworkDeviceLinkViewModel(SystemViewModel system, NetworkDeviceLinkModel model, bool isDenied = false)
		{
			Debug.Assert(system != null);
			Debug.Assert(model != null);

			this.System = system;
			this.Model = model;
			this.IsDenied = isDenied;

			this.IsPrimary = false;   // Primary route red
			this.IsSecondary = false; // Secondary route blue
			this.LinkQuality = LinkQuality.Unknown;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkDeviceLinkViewModel"/> class.
		/// </summary>
		/// <param name="system">A reference to the parent system.</param>
		/// <param name="sourceNetworkDeviceID"> The source network device ID of the direct route passed to the SS; </param>
		/// <param name="targetNetworkDeviceID">The destination network device ID of the direct route passed to the SS; </param>
		/// <param name="isDenied">Value of the <see cref="IsDenied"/> property. Default is false.</param>
		public NetworkDeviceLinkViewModel(SystemViewModel system, int sourceNetworkDeviceID, int targetNetworkDeviceID, bool isDenied = false)
		{
			Debug.Assert(system != null);
			// A link from a device to itself is not allowed.
			Debug.Assert(sourceNetworkDeviceID != targetNetworkDeviceID);

			this.System = system;
			this.Model = new NetworkDeviceLinkModel(system.SystemID, sourceNetworkDeviceID, targetNetworkDeviceID);
			this.IsDenied = isDenied;

			this.IsPrimary = false;   // Primary route red
			this.IsSecondary = false; // Secondary route blue
			this.LinkQuality = LinkQuality.Unknown;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkDeviceLinkViewModel"/> class.
		/// </summary>
		/// <param name="system">A reference to the parent system.</param>
		/// <param name="source">Source network device of the direct route passed to the SS; </param>
		/// <param name="target">Destination network device of the direct route passed to the SS; </param>
		/// <param name="isDenied">Value of the <see cref="IsDenied"/> property. Default is false.</param>
		public NetworkDeviceLinkViewModel(SystemViewModel system, NetworkDeviceViewModel source, NetworkDeviceViewModel target, bool isDenied = false)
			: this(system, source.NetworkDeviceID, target.NetworkDeviceID, isDenied)
		{
			// Both endpoints must belong to the same system as the link.
			Debug.Assert(system.SystemID == source.System.SystemID && system.SystemID == target.System.SystemID);
		}
		#endregion
	}
}
