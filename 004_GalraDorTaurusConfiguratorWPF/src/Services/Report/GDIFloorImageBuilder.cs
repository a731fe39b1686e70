namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	// This code uses the GDI+ platform and should not be used with WPF or WinUI
	// as they are actively moving away from GDI, unless you perform the necessary conversions.
	// https://learn.microsoft.com/en-us/dotnet/api/system.drawing?view=net-7.0#system-drawing-namespace

	using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
	using GalraDor.TaurusConfigurator.Data.ViewModels;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Text;

	public class GDIFloorImageBuilder : FloorImageBuilderBase<Bitmap, Bitmap>
	{
		private const int LEGEND_ICON_TEXT_OFFSET = 10; // pixels

		public GDIFloorImageBuilder( IBaseContextViewModel context,  FloorViewModel floor, IEnumerable<DeviceViewModel> devices, IEnumerable<NetworkDeviceLinkViewModel> networkLinks) 
			: base(context, floor, devices, networkLinks)
		{
		}
		// ********
		protected override Bitmap _TryGetBackgroundImage()
		{
			Bitmap? backgroundImage = null;

			if (_floor.BackgroundImage != null) {
				using( var memoryStream = new MemoryStream(_floor.BackgroundImage) ) {
					backgroundImage = new Bitmap(memoryStream);

					//
					// background image scaling
					//
					double scalingFactor = 1;

					// https://stackoverflow.com/questions/104941/how-can-i-find-the-scale-of-a-graphics-object-before-drawing-an-image
					// https://stackoverflow.com/questions/58352398/understanding-why-printing-looks-blurry-in-windows-forms/59101325#59101325
					using( Graphics screenGraphics = Graphics.FromHwnd( IntPtr.Zero ) )
					{
						// https://docs.microsoft.com/en-us/windows/compatibility/dpi-touch-drawing-and-capturing-images-and-media-while-dpi-scaling#dpi-and-applications-on-windows
						double scaleFactorX = 96.0f / screenGraphics.DpiX;
						double scaleFactorY = 96.0f / screenGraphics.DpiY;

						// The smaller of the two DPI ratios is kept so that neither axis is
						// enlarged. For example, at 144 DPI both ratios are 96/144 ≈ 0.667.
						scalingFactor = Math.Min( scaleFactorX, scaleFactorY );
					}

					// The floor's own scale factor is applied on top of the DPI reduction. For
					// example, 0.667 × 1.5 = 1.0, in which case the image is left at its decoded
					// size.
					scalingFactor *= _floor.BackgroundImageScaleFactor;

					if( scalingFactor != 1 ) {
						var scaledSize = new Size {
							Width = Convert.ToInt32( backgroundImage.Size.Width * scalingFactor ),
							Height = Convert.ToInt32( backgroundImage.Size.Height * scalingFactor )
						};

						// The resized copy replaces the decoded bitmap. Sizes are rounded with
						// Convert.ToInt32, so 1001 × 0.5 gives 500, using banker's rounding of
						// 500.5.
						backgroundImage = new Bitmap( backgroundImage, scaledSize );
					} else {
						// A bitmap read from a stream needs that stream while it lives, so an
						// unscaled image is copied before the stream is disposed.
						backgroundImage = new Bitmap( backgroundImage );
					}
				}
				// ********
				backgroundImage.SetResolution( 96f, 96f ); // reset the background image resolution after the scaling to avoid padding problems
			}

			return backgroundImage;
		}
		// ********
		protected override void _GetNativeImageSize( Bitmap backgroundImage, out Size imageSize, out Point offset )
		{
			imageSize = Size.Empty;

			// trying to have bigger background image than the diagram's one
			if( backgroundImage != null ) {
				// A 16 px margin is added beyond the diagram offset. For example, a diagram offset
				// of (10,20) gives (26,36), and this offset is applied on both sides below.
				offset = new Point( _diagramOffset.X + 16, _diagramOffset.Y + 16 );

				var backgroundImageSize = new Size {
					Width = backgroundImage.Size.Width + 2 * offset.X,
					Height = backgroundImage.Size.Height + 2 * offset.Y
				};

				// Check that image is larger enough
				if  ( backgroundImageSize != _diagramSize ) {
					imageSize = new Size {
						Width = Math.Max( backgroundImageSize.Width, _diagramSize.Width ),
						Height = Math.Max( backgroundImageSize.Height, _diagramSize.Height )
					};
				} else {
					imageSize = backgroundImageSize;
				}
			} else {
				// With no background there is no extra margin, so the diagram size is used as is.
				imageSize = _diagramSize;
				offset = new Point();
			}

			// https://docs.microsoft.com/en-us/windows/compatibility/dpi-touch-drawing-and-capturing-images-and-media-while-dpi-scaling#dpi-and-applications-on-windows

			using( Graphics screenGraphics = Graphics.FromHwnd( IntPtr.Zero ) ) {
				double imgScaleFactorX = screenGraphics.DpiX / 96.0f;
				double imgScaleFactorY = screenGraphics.DpiY / 96.0f;
				// This enlarges by the larger DPI ratio, the opposite direction to the background
				// reduction. For example, at 144 DPI a 1000 × 800 size becomes 1500 × 1200,
				// truncated toward zero.
				double imgScaleFactor = Math.Max( imgScaleFactorX, imgScaleFactorY );

				// Now scaling acc to the native screen DPI
				imageSize = new Size {
					Width = (int)( imageSize.Width * imgScaleFactor ),
					Height = (int)( imageSize.Height * imgScaleFactor )
				};
			}
		}
		// ********
		protected override Bitmap? _CreateNativeImage()
		{
			var	backgroundImage = _TryGetBackgroundImage();
			_GetNativeImageSize( backgroundImage, out Size imageSize, out Point offset );

			Bitmap? nativeImage = null;

			// The size is empty only when there is no background and the diagram size is itself
			// empty. In that case no image is created and null is returned.
			if( imageSize != Size.Empty ) {
				// The offset is added on both sides again, on top of the margin already included
				// in imageSize.
				var x = imageSize.Width + 2 * offset.X;
				var y = imageSize.Height + 2 * offset.Y;

				nativeImage = new Bitmap( x, y );

				var graphics = Graphics.FromImage( nativeImage );
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// Fill with white first so that any area not covered by the background or the
				// diagram renders white rather than transparent.
				graphics.FillRectangle( Brushes.White, 0, 0, x, y );

				if( backgroundImage != null ) {
					// should be the native background image (without scaling) to be positioned correctly over the diagram
					graphics.DrawImage( backgroundImage, offset );
				}
			}

			return nativeImage;
		}
		// ********
		private SolidBrush _GetConsistencyBrush( DeviceConsistency consistency )
		{
			var colorString = DevicesHelper.GetDeviceConsistencyColorString( consistency );
			var color = ColorTranslator.FromHtml( colorString );
			var brush = new SolidBrush( color );
			return brush;
		}
		// ********
		protected override Bitmap? _CreateNativeLegendImage( int width, int height )
		{
			var nativeImage = new Bitmap( width, height );

			var graphics = Graphics.FromImage( nativeImage );
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.FillRectangle( Brushes.White, 0, 0, width, height );

			// The legend icons are fixed at 16 × 16 px, matching the corner markers drawn on
			// devices.
			var iconBounds = new Rectangle {
				X = 0,
				Y = 0,
				Width = 16,
				Height = 16,
			};

			// Unconfigured generic devices
			var consistencyBrush = _GetConsistencyBrush( DeviceConsistency.ToBeAssociatedWithoutSN );

			GDIIconHelper.FillDiamond( graphics, consistencyBrush, iconBounds );

			// Text starts 26 px right of the icon's left edge: 16 px for the icon plus the 10 px
			// gap.
			iconBounds.X += iconBounds.Width + LEGEND_ICON_TEXT_OFFSET;

			var legendText = GettextHelper.Catalog.GetString( $"Req. assignment (child devices)" );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );
			// ********
			// Unconfigured specific devices
			iconBounds.X = width * 2 / 5;

			consistencyBrush = _GetConsistencyBrush( DeviceConsistency.ToBeDiscoveredWithoutSN );

			GDIIconHelper.FillTriangle( graphics, consistencyBrush, iconBounds );

			iconBounds.X += iconBounds.Width + LEGEND_ICON_TEXT_OFFSET;

			legendText = GettextHelper.Catalog.GetString( $"Req. discovery (network devices) / Req. program (child devices)" );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );
			// ********
			// Consistent devices, but not updated
			iconBounds.X = 0;
			// The Y position set here carries into the next entry, which stays on the same row.
			iconBounds.Y = height / 3;

			consistencyBrush = _GetConsistencyBrush( DeviceConsistency.ToBeUpdatedWithoutSN );

			graphics.FillEllipse( consistencyBrush, iconBounds );

			iconBounds.X += iconBounds.Width + LEGEND_ICON_TEXT_OFFSET;

			legendText = GettextHelper.Catalog.GetString( $"Req. update (all devices)" );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );
			// ********
			// Others
			iconBounds.X = iconBounds.X = width * 2 / 5;

			consistencyBrush = _GetConsistencyBrush( DeviceConsistency.ToBeRedundancyAligned );

			GDIIconHelper.FillDiamond( graphics, consistencyBrush, iconBounds );

			iconBounds.X += iconBounds.Width + LEGEND_ICON_TEXT_OFFSET;

			legendText = GettextHelper.Catalog.GetString( $"Req. alignment for redundancy (coordinator)" );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );
			// ********
			iconBounds.X = width * 2 / 5;
			// This row is shared with the closing note, which reuses this Y position in the first
			// column.
			iconBounds.Y = 2 * height / 3;

			consistencyBrush = _GetConsistencyBrush( DeviceConsistency.Consistent );

			graphics.FillRectangle( consistencyBrush, iconBounds );

			iconBounds.X += iconBounds.Width + LEGEND_ICON_TEXT_OFFSET;

			legendText = GettextHelper.Catalog.GetString( $"Programmed (all devices)" );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );
			// ********
			iconBounds.X = 0;

			// The inner white fill described here is drawn in _DrawDevices only for the diamond,
			// triangle and ellipse markers.
			legendText = GettextHelper.Catalog.GetString( $"Icons are internally white-colored if the device Unique ID is not specified." );
			graphics.DrawString( legendText, SystemFonts.DefaultFont, Brushes.Black, iconBounds.X, iconBounds.Y );

			return nativeImage;
		}
		// ********
		protected override void _DrawNetworkLink( Bitmap nativeImage, NetworkDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice )
		{
			Debug.Assert( nativeImage != null );
			Debug.Assert( sourceDevice != null );
			Debug.Assert( targetDevice != null );

			var graphics = Graphics.FromImage( nativeImage );
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			var sourcePoint = _GetDeviceCenterPoint( sourceDevice );
			var targetPoint = _GetDeviceCenterPoint( targetDevice );

			// The link colour comes from the source device's system colour. Network links use a 2
			// px pen and field links use a 1 px pen, which is the only visual difference between
			// the two.
			var lineColor = ColorTranslator.FromHtml( ( (DeviceViewModel)sourceDevice ).System.Color );
			var darkPen = new Pen( lineColor, 2 );

			graphics.DrawLine( darkPen, sourcePoint, targetPoint );
		}
		// ********
		protected override void _DrawFieldLink( Bitmap nativeImage, ChildDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice )
		{
			Debug.Assert( nativeImage != null );
			Debug.Assert( sourceDevice != null );
			Debug.Assert( targetDevice != null );

			var graphics = Graphics.FromImage( nativeImage );
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			var sourcePoint = _GetDeviceCenterPoint( sourceDevice );
			var targetPoint = _GetDeviceCenterPoint( targetDevice );

			var lineColor = ColorTranslator.FromHtml( ( (DeviceViewModel)sourceDevice ).System.Color );
			var darkPen = new Pen( lineColor, 1 );

			graphics.DrawLine( darkPen, sourcePoint, targetPoint );
		}
		// ********
		protected override void _DrawDevices( Bitmap nativeImage )
		{
			/**
			If your code draws a source rectangle at coordinate (0,0) with a width and height of 100,
			the destination would be drawn starting at coordinate (20,40) and would have a width and height of 150.

			https://learn.microsoft.com/en-us/dotnet/desktop/winforms/advanced/how-to-scale-gdi
			*/

			Debug.Assert( nativeImage != null );

			var graphics = Graphics.FromImage( nativeImage );
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			ushort otherValue = default;

			foreach( var device in _devices ) {
				var deviceImage = DevicesHelper.GetDeviceImage( device.Identifier );

				// Device positions are shifted by the diagram offset, so they line up with the
				// background, which was drawn at its own offset.
				var iconRectangle = new Rectangle {
					// Default (unscaled) size
					X = Convert.ToInt32( device.OffsetX ) + _diagramOffset.X,
					Y = Convert.ToInt32( device.OffsetY ) + _diagramOffset.Y,
					Width = Convert.ToInt32( device.IconWidth ),
					Height = Convert.ToInt32( device.IconHeight ),
				};

				graphics.DrawImage( deviceImage, iconRectangle /*same rectangle for the destination*/ );

				// creating rectangle for boundaries
				var boundsColor = ColorTranslator.FromHtml( device.System.Color );
				var boundsPen = new Pen( boundsColor, 2 );
				// The bounds rectangle is grown by 1 px on each side so that the 2 px frame
				// surrounds the icon instead of covering its edge pixels.
				var boundsRectangle = new Rectangle {
					X = iconRectangle.X - 1,
					Y = iconRectangle.Y - 1,
					Width = iconRectangle.Width + 2,
					Height = iconRectangle.Height + 2,
				};

				graphics.DrawRectangle( boundsPen, boundsRectangle );
				// ********
				// creating rectangle for cross for devices from other floors
				var hasOtherFloorDevices = _context.HasOtherFloorDevices( device );

				if( hasOtherFloorDevices ) {
					boundsPen = new Pen( boundsColor, 4 );
					// (width − 16 + 4) / 2 equals (width − 12) / 2, which centres the 12 px square
					// horizontally. For example, a bounds width of 34 gives 11, so the square
					// spans 11..23 around the centre at 17.
					var x_offset = (boundsRectangle.Width - 16 + 4) / 2;
					var y_offset = -30;
					var size = 12;
					var tmpRectangle = new Rectangle {
						X = boundsRectangle.X + x_offset,
						Y = boundsRectangle.Y + y_offset,
						Width = size,
						Height = size,
					};

					graphics.DrawRectangle( boundsPen, tmpRectangle );

					boundsPen = new Pen( boundsColor, 1 );
					// A 1 px wide, 15 px tall stem runs from 16 px above the frame down to its top
					// edge, joining the square to the icon.
					x_offset = boundsRectangle.Width / 2;
					y_offset = -16;
					size = 15;
					tmpRectangle = new Rectangle {
						X = boundsRectangle.X + x_offset,
						Y = boundsRectangle.Y + y_offset,
						Width = 1,
						Height = size,
					};

					graphics.DrawRectangle( boundsPen, tmpRectangle );
				}
				// ********
				var logicalAddressStringBuilder = new StringBuilder();

				if( device.HasValidVirtualAddressValue ) {
					// otherValue is an out argument and declared outside the loop, so the same
					// variable is reused for every device.
					if( DeviceViewModelHelper.HasValidOtherVirtualAddressValue( device, out otherValue ) ) {
						// AppendLine ends the virtual address line, so the physical address
						// appears on a second line.
						logicalAddressStringBuilder.AppendLine( $"{device.VirtualAddress} / {otherValue}" );
					} else {
						logicalAddressStringBuilder.AppendLine( $"{device.VirtualAddress}" );
					}
				}

				if( !device.Address.IsEmpty ) {
					logicalAddressStringBuilder.Append( $"({device.Address})" );
				}
				// ********
				// Rectangle used to display text below icons corner
				var addressString = logicalAddressStringBuilder.ToString();
				// The text box starts 4 px below the frame and has the frame's width, with the
				// text centred. Text wider than the box wraps inside it.
				var addressRectangle = new RectangleF {
					X = boundsRectangle.X,
					Y = boundsRectangle.Y + boundsRectangle.Height + 4,
					Width = boundsRectangle.Width,
					Height = boundsRectangle.Height,
				};

				// StringFormat object so we can specify a string alignment
				var stringFormat = new StringFormat {
					Alignment = StringAlignment.Center,
					LineAlignment = StringAlignment.Near
				};

				graphics.DrawString( addressString, SystemFonts.DefaultFont, Brushes.Black, addressRectangle, stringFormat );
				// ********
				// creating rectangles for devices consistency
				var consistencyBrush = _GetConsistencyBrush( device.Consistency );

				// The 16 px marker is centred on the icon's bottom-right corner, so half of it
				// lies outside the icon.
				var outerCornerRectangle = new Rectangle {
					X = iconRectangle.X + iconRectangle.Width - 8,
					Y = iconRectangle.Y + iconRectangle.Height - 8,
					Width = 16,
					Height = 16,
				};

				// An inset of 3 px leaves a 10 × 10 inner area, giving a 3 px coloured rim when
				// the inner area is filled white.
				var innerCornerRectangle = new Rectangle {
					X = outerCornerRectangle.X + 3,
					Y = outerCornerRectangle.Y + 3,
					Width = outerCornerRectangle.Width - 6,
					Height = outerCornerRectangle.Height - 6,
				};

				// Consistency values without a case here get no corner marker.
				switch( device.Consistency ) {
					case DeviceConsistency.ToBeAssociatedWithSN:
					case DeviceConsistency.ToBeAssociatedWithoutSN: // Unconfigured generic devices
						GDIIconHelper.FillDiamond( graphics, consistencyBrush, outerCornerRectangle );

						// A white inner fill marks a device without a Unique ID, matching the note
						// in the legend.
						if( !device.Consistency.HasUniqueID() ) {
							GDIIconHelper.FillDiamond( graphics, Brushes.White, innerCornerRectangle );
						}

						break;

					case DeviceConsistency.ToBeLinkedWithSN:
					case DeviceConsistency.ToBeLinkedWithoutSN:
					case DeviceConsistency.ToBeDiscoveredWithSN:
					case DeviceConsistency.ToBeDiscoveredWithoutSN: // Unconfigured specific devices
						GDIIconHelper.FillTriangle( graphics, consistencyBrush, outerCornerRectangle );

						if( !device.Consistency.HasUniqueID() ) {
							GDIIconHelper.FillTriangle( graphics, Brushes.White, innerCornerRectangle );
						}

						break;

					// Alignment markers never receive a white inner fill.
					case DeviceConsistency.ToBeRedundancyAligned: // Configured coordinator consistency color
						GDIIconHelper.FillDiamond( graphics, consistencyBrush, outerCornerRectangle );
						break;

					case DeviceConsistency.Consistent: // Change drawer color in case device is unprogrammed and updated
						graphics.FillRectangle( consistencyBrush, outerCornerRectangle );
						break;

					case DeviceConsistency.ToBeUpdatedWithSN:
					case DeviceConsistency.ToBeUpdatedWithoutSN: // Change ellipse color in case device has not been updated and unprogrammed (Unconfigured specific devices)
						// NB: Both cases that were limiting DeviceConsistency.UpdateRequired have been changed to have
						// the ellipse drawn.  About this:
						// After having pressed "Update" button, if a device cannot be updated because it is unprogrammed,
						// its appearance is the same as if it is updated.  However its unprogrammed state must be visible
						// (e.g. after a switch on/off of power supply).
						//
						// Added DeviceConsistency.UpdateRequired to this code section, so its ellipse will also be drawn.
						graphics.FillEllipse( consistencyBrush, outerCornerRectangle );

						if( !device.Consistency.HasUniqueID() ) {
							graphics.FillEllipse( Brushes.White, innerCornerRectangle );
						}

						break;

				}

			}
		}
		// ********
		protected override Bitmap _ConvertToBitmap(Bitmap nativeImage) => nativeImage;
		// ********
	}
}
