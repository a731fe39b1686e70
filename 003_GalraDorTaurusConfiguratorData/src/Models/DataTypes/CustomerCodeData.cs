/*
 * Adds a customer code and customer name to the device-family ID and name, and includes them in
 * the display text and in equality.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public class CustomerCodeData : DeviceFamilyData
	{

		#region Constructors

		#endregion


		#region Public Properties

		public Byte CustomerCode { get; set; }

		public String Customer { get; set; }

		#endregion


		#region Methods

		#endregion


		#region Overridden Methods

		public override String ToString()

		{

			// A null or whitespace customer prints only the code, e.g. 5; otherwise the text is "5
			// - Name".
			if(!String.IsNullOrWhiteSpace(this.Customer))

				return String.Format("{0} - {1}", this.CustomerCode, this.Customer);

			else

				return String.Format("{0}", this.CustomerCode);

		}



		public override Boolean Equals(Object obj)

		{

			CustomerCodeData other = obj as CustomerCodeData;

			if(other == null)

				return false;



			if(!base.Equals(other))

				return false;



			if(other.Customer != this.Customer)

				return false;



			if(other.CustomerCode != this.CustomerCode)

				return false;



			return true;

		}



		public override Int32 GetHashCode()

		{

			// Reuses the family hash. Instances that are equal here also have equal family fields,
			// so they still hash alike.
			return base.GetHashCode();

		}

		#endregion
	}
}
