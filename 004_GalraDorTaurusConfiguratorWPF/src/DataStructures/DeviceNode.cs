/*
 * Holds one device's position on the diagram in pixels, its zero-based index with a derived
 * one-based number, drawing order, reachability and highlight flag.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;

namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class DeviceNode
	{
		public int Index { get; set; }
		public int Number => Index + 1;
		public double OffsetX { get; set; }
		public double OffsetY { get; set; }
		public int ZIndex { get; set; }
		public ReachabilityState Reachability { get; set; }
		public bool IsHighlighted { get; set; }
	}
}
