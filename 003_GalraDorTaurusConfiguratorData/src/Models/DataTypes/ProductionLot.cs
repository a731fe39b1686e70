/*
 * Week and year pair, read-only from outside. It prints as W<week>/<year>, parses that same form
 * back, and sorts by year and then by week.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public sealed class ProductionLot : IComparable<ProductionLot>, ICloneable
	{

		#region Constructors

		public ProductionLot(Byte week, Byte year)

		{

			this.Week = week;
			this.Year = year;


		}

		public ProductionLot(String lot)

		{

			System.Diagnostics.Debug.Assert(lot != null);

			// The pattern has no anchors, so surrounding text is ignored: both "W12/21" and "lot
			// W12/21" give week 12, year 21.
			var match = System.Text.RegularExpressions.Regex.Match(lot, "W(?<week>\\d+)/(?<year>\\d+)");
			if(match.Success)
			{
				// Convert.ToByte throws OverflowException for numbers above 255, such as W300/21.
				this.Week = Convert.ToByte(match.Groups["week"].Value);
				this.Year = Convert.ToByte(match.Groups["year"].Value);
			}
			else
			{
				throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid production lot format"));

			}



		}
		#endregion


		#region Public Properties

		public Byte Week { get; private set; }

		public Byte Year { get; private set; }


		#endregion


		#region Methods


		public override String ToString() => $"W{this.Week}/{this.Year}";

		#endregion


		#region IComparable<ProductionLot> Members

		public Int32 CompareTo(ProductionLot other)

		{

			// Year is compared first, so W50/20 sorts before W02/21. A null other throws
			// NullReferenceException.
			var cmp = this.Year.CompareTo(other.Year);

			if(cmp != 0)

				return cmp;



			return this.Week.CompareTo(other.Week);

		}
		#endregion


		#region ICloneable Members

		public Object Clone()

		{

			return new ProductionLot(this.Week, this.Year);

		}
		#endregion
	}
}
