/*
 * Pairs a device family byte ID with an optional name, providing display text and value equality
 * over both fields.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public class DeviceFamilyData
	{

		#region Constructors

		#endregion


		#region Public Properties

		public Byte DeviceFamilyID { get; set; }

		public String Family { get; set; }

		#endregion


		#region Methods

		#endregion


		#region Overridden Methods

		public override String ToString()

		{

			// A null or whitespace name prints only the ID, e.g. 3; otherwise the text is "3 -
			// Name".
			if(!String.IsNullOrWhiteSpace(this.Family))

				return String.Format("{0} - {1}", this.DeviceFamilyID, this.Family);

			else

				return String.Format("{0}", this.DeviceFamilyID);

		}



		public override Boolean Equals(Object obj)

		{

			DeviceFamilyData other = obj as DeviceFamilyData;

			if(other == null)

				return false;



			if(other.DeviceFamilyID != this.DeviceFamilyID)

				return false;



			// String == compares ordinally and case-sensitively, and two null names count as
			// equal.
			if(other.Family != this.Family)

				return false;



			return true;

		}



		/// <summary>
		/// Hash comes from the ID and name, so two equal instances share a hash and match
		/// as dictionary keys.
		/// </summary>
		public override Int32 GetHashCode()

		{

			// Example: ID 2 with a null Family gives 2 * 397 ^ 0 = 794; otherwise the name's hash
			// is combined in with XOR.
			return (this.DeviceFamilyID * 397) ^ (this.Family != null ? this.Family.GetHashCode() : 0);

		}

		#endregion
	}
}
