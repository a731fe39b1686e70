/*
 * Base class for routing tables with exactly 16 rows. Subclasses supply the indexer and the
 * coordinator-path test, and this class builds copying and enumeration on that indexer over
 * indexes 0 to 15.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public abstract class RoutingTableBase : IRoutingTable
	{
		#region Constructors

		protected RoutingTableBase()
		{
		}
		#endregion


		#region Abstract Members

		public abstract RoutingTableRow this[Int32 index] { get; set; }
		public abstract Boolean HasPathToCoordinator { get; }
		#endregion


		#region Public Methods

		public void CopyTo(IRoutingTable other)

		{

			Debug.Assert(other != null);



			for (var i=0; i < 16; ++i)

			{

				// Each target row receives a new RoutingTableRow, so the two tables do not share
				// row objects.
				other[i] = new RoutingTableRow(this[i]);

			}

		}
		#endregion


		#region IEnumerable<RoutingTableRow> Members

		public IEnumerator<RoutingTableRow> GetEnumerator()

		{

			for (var i = 0; i < 16; ++i)

			{

				yield return this[i];

			}

		}
		#endregion


		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

		#endregion
	}
}
