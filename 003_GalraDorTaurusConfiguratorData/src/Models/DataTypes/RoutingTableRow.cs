/*
 * A single routing table entry holding two optional hop bytes, both null until set. The internal
 * constructor copies both values from another row.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public class RoutingTableRow
	{
		#region Constructors

		public RoutingTableRow()
		{
			this.HopA = this.HopB = null;
		}

		internal RoutingTableRow(RoutingTableRow source)
		{
			this.HopA = source.HopA;
			this.HopB = source.HopB;
		}
		#endregion


		#region Public Properties

		public Byte? HopA { get; set; }

		public Byte? HopB { get; set; }

		#endregion
	}
}
