namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	// Uses GDI+ like GDIFloorImageBuilder.

	using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
	using GalraDor.TaurusConfigurator.Data.ViewModels;
	using GalraDor.TaurusConfigurator.WPF.DataStructures;
	using Syncfusion.Pdf;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Linq;

	/// <summary>
	/// Draws the logical map of a system's network devices, as their routing tables give it, with
	/// the primary and secondary paths of one device highlighted.
	/// </summary>
	internal class GDINetworkPathsImageBuilder
	{
		private const int NODE_SIZE = 32; // pixels, the node size NetworkLogicalDiagram lays out
		private const int MARGIN = 16; // pixels

		private readonly NetworkLogicalDiagram _diagram;

		public GDINetworkPathsImageBuilder(IEnumerable<NetworkDeviceViewModel> networkDevices)
		{
			Debug.Assert(networkDevices != null);

			_diagram = new NetworkLogicalDiagram(networkDevices);
			_diagram.CreateLogicalMap();
		}

		/// <summary>
		/// Appends the map with the device's paths highlighted, leaving room for one text line below
		/// it; returns the next vertical position.
		/// </summary>
		public float AppendImage(PdfPage page, float offset, NetworkDeviceViewModel device)
		{
			Debug.Assert(page != null);
			Debug.Assert(device != null);

			_diagram.ClearPathsHighlight();
			_diagram.SetPathsHighlight(device.ExpanderNumber.Value - 1);

			var nodes = _diagram.GetDeviceNodes().ToList();
			int width = (int)nodes.Max(n => n.OffsetX) + NODE_SIZE + 2 * MARGIN;
			int height = (int)nodes.Max(n => n.OffsetY) + NODE_SIZE + 2 * MARGIN;

			var image = new Bitmap(width, height);
			var graphics = Graphics.FromImage(image);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.FillRectangle(Brushes.White, 0, 0, width, height);

			foreach (DeviceLink link in _diagram.DeviceLinks.OrderBy(l => l.ZIndex))
			{
				DeviceNode source = nodes.First(n => n.Index == link.SourceNodeIndex);
				DeviceNode target = nodes.First(n => n.Index == link.TargetNodeIndex);

				Pen pen = new Pen(Color.LightGray, 1);
				if (link.IsOnPrimaryPath)
					pen = new Pen(Color.ForestGreen, 3);
				else if (link.IsOnSecondaryPath)
					pen = new Pen(Color.DarkOrange, 3);

				graphics.DrawLine(pen, NetworkLogicalDiagram.GetDeviceNodeCenter(source, MARGIN), NetworkLogicalDiagram.GetDeviceNodeCenter(target, MARGIN));
			}

			var stringFormat = new StringFormat
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			};

			foreach (DeviceNode node in nodes.OrderBy(n => n.ZIndex))
			{
				var rectangle = new Rectangle(NetworkLogicalDiagram.GetDeviceNodeOffset(node, MARGIN), new Size(NODE_SIZE, NODE_SIZE));

				graphics.FillEllipse(node.IsHighlighted ? Brushes.LightSkyBlue : Brushes.WhiteSmoke, rectangle);
				graphics.DrawEllipse((node.Reachability == ReachabilityState.Unreachable) ? Pens.Firebrick : Pens.Black, rectangle);
				graphics.DrawString(node.Number.ToString(), SystemFonts.DefaultFont, Brushes.Black, rectangle, stringFormat);
			}

			float textLineSpacing = PdfReportHelper.TextFont.Height + PdfReportHelper.VERTICAL_SPACING;
			return PdfReportHelper.AppendImage(page.Graphics, image, offset, page.Graphics.ClientSize.Height - offset - textLineSpacing);
		}
	}
}
