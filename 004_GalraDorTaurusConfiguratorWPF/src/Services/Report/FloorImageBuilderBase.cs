namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	using GalraDor.TaurusConfigurator.Data.ViewModels;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;

	/// <summary>
	/// Draws the image of a floor as the design shows it: background, network links, field links
	/// and device icons. A subclass does the drawing on its native image type and converts the
	/// result to the bitmap type the report takes.
	/// </summary>
	public abstract class FloorImageBuilderBase<TNative, TBitmap> where TNative : class
	{
		/// <summary>
		/// Room around the devices for the other-floor marker above the icons and the address text
		/// below them.
		/// </summary>
		private const int DIAGRAM_MARGIN = 32; // pixels

		protected readonly IBaseContextViewModel _context;
		protected readonly FloorViewModel _floor;
		protected readonly IEnumerable<DeviceViewModel> _devices;
		protected readonly IEnumerable<NetworkDeviceLinkViewModel> _networkLinks;

		/// <summary>
		/// Added to the device positions, so devices placed left of or above the background are
		/// drawn too.
		/// </summary>
		protected readonly Point _diagramOffset;

		/// <summary>
		/// Size of the area the devices take, margins included; empty without devices.
		/// </summary>
		protected readonly Size _diagramSize;

		protected FloorImageBuilderBase(IBaseContextViewModel context, FloorViewModel floor, IEnumerable<DeviceViewModel> devices, IEnumerable<NetworkDeviceLinkViewModel> networkLinks)
		{
			Debug.Assert(context != null);
			Debug.Assert(floor != null);
			Debug.Assert(devices != null);
			Debug.Assert(networkLinks != null);

			_context = context;
			_floor = floor;
			_devices = devices.ToList();
			_networkLinks = networkLinks.ToList();

			_diagramOffset = new Point();
			_diagramSize = Size.Empty;
			if (_devices.Any())
			{
				double minX = Math.Min(0, _devices.Min(d => d.OffsetX));
				double minY = Math.Min(0, _devices.Min(d => d.OffsetY));
				double maxX = _devices.Max(d => d.OffsetX + d.IconWidth);
				double maxY = _devices.Max(d => d.OffsetY + d.IconHeight);

				_diagramOffset = new Point(DIAGRAM_MARGIN - Convert.ToInt32(minX), DIAGRAM_MARGIN - Convert.ToInt32(minY));
				_diagramSize = new Size(Convert.ToInt32(maxX - minX) + 2 * DIAGRAM_MARGIN, Convert.ToInt32(maxY - minY) + 2 * DIAGRAM_MARGIN);
			}
		}

		protected abstract TNative _TryGetBackgroundImage();

		protected abstract void _GetNativeImageSize(TNative backgroundImage, out Size imageSize, out Point offset);

		protected abstract TNative _CreateNativeImage();

		protected abstract TNative _CreateNativeLegendImage(int width, int height);

		protected abstract void _DrawNetworkLink(TNative nativeImage, NetworkDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice);

		protected abstract void _DrawFieldLink(TNative nativeImage, ChildDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice);

		protected abstract void _DrawDevices(TNative nativeImage);

		protected abstract TBitmap _ConvertToBitmap(TNative nativeImage);

		protected Point _GetDeviceCenterPoint(DeviceViewModel device) => new Point(
			Convert.ToInt32(device.OffsetX + device.IconWidth / 2) + _diagramOffset.X,
			Convert.ToInt32(device.OffsetY + device.IconHeight / 2) + _diagramOffset.Y);

		/// <summary>
		/// The floor image; default when there is neither background nor device to draw. Links are
		/// drawn only between devices of this floor, under the icons.
		/// </summary>
		public TBitmap CreateImage()
		{
			TNative nativeImage = _CreateNativeImage();
			if (nativeImage == null)
				return default;

			var networkDevices = _devices.OfType<NetworkDeviceViewModel>().ToList();
			foreach (NetworkDeviceLinkViewModel link in _networkLinks.Where(l => !l.IsDenied))
			{
				NetworkDeviceViewModel source = networkDevices.FirstOrDefault(d => d.NetworkDeviceID == link.SourceNetworkDeviceID);
				NetworkDeviceViewModel target = networkDevices.FirstOrDefault(d => d.NetworkDeviceID == link.TargetNetworkDeviceID);
				if (source != null && target != null)
					_DrawNetworkLink(nativeImage, source, target);
			}

			foreach (ChildDeviceViewModel childDevice in _devices.OfType<ChildDeviceViewModel>())
			{
				NetworkDeviceViewModel target = networkDevices.FirstOrDefault(d => d.NetworkDeviceID == childDevice.NetworkDeviceID);
				if (target != null)
					_DrawFieldLink(nativeImage, childDevice, target);
			}

			_DrawDevices(nativeImage);

			return _ConvertToBitmap(nativeImage);
		}

		/// <summary>
		/// The image explaining the consistency markers.
		/// </summary>
		public TBitmap CreateLegendImage(int width, int height) => _ConvertToBitmap(_CreateNativeLegendImage(width, height));
	}
}
