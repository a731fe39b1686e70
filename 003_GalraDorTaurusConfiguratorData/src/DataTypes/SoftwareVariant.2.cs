using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Software Variant
	/// </summary>
	public enum SoftwareVariant : UInt16
	{
		/// <summary>
		/// Zero is the customer build.
		/// </summary>
		Customer = 0x0000,
		Manufacturing = 0x0001,

		// Other names of the same values, as the callers write them.
		Default = Customer,
		Independent = Customer
	}
}
