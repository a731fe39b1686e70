using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	/// <summary>
	/// Extension predicates that group DeviceConsistency values into the states each workflow step
	/// acts on.
	/// </summary>
	public static class DeviceConsistencyHelper
	{
		#region Static Methods

		/// <summary>
		/// Check consistency for ToBeAssociatedWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsToBeAssociated(this DeviceConsistency consistency) => ((Byte)consistency == 0) || (consistency == DeviceConsistency.ToBeAssociatedWithSN);

		/// <summary>
		/// Check consistency for ToBeDiscoveredWithoutSN and ToBeDiscoveredWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsToBeDiscovered(this DeviceConsistency consistency) => (consistency == DeviceConsistency.ToBeDiscoveredWithoutSN) || (consistency == DeviceConsistency.ToBeDiscoveredWithSN);

		/// <summary>
		/// Check consistency for ToBeLinkedWithoutSN and ToBeLinkedWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsToBeLinked(this DeviceConsistency consistency) => (consistency == DeviceConsistency.ToBeLinkedWithoutSN) || (consistency == DeviceConsistency.ToBeLinkedWithSN);

		/// <summary>
		/// Check consistency for ToBeDiscoveredWithoutSN, ToBeDiscoveredWithSN, ToBeUpdatedWithoutSN and ToBeUpdatedWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsToBeDiscoveredOrUpdated(this DeviceConsistency consistency) => 
			(consistency == DeviceConsistency.ToBeDiscoveredWithoutSN) || 
			(consistency == DeviceConsistency.ToBeDiscoveredWithSN) || 
			(consistency == DeviceConsistency.ToBeUpdatedWithoutSN) || 
			(consistency == DeviceConsistency.ToBeUpdatedWithSN);


		/// <summary>
		/// Check consistency for ToBeLinkedWithoutSN, ToBeLinkedWithSN, ToBeUpdatedWithoutSN and ToBeUpdatedWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsToBeLinkedOrUpdated(this DeviceConsistency consistency) => 
			(consistency == DeviceConsistency.ToBeLinkedWithoutSN) || 
			(consistency == DeviceConsistency.ToBeLinkedWithSN) || 
			(consistency == DeviceConsistency.ToBeUpdatedWithoutSN) || 
			(consistency == DeviceConsistency.ToBeUpdatedWithSN);


		/// <summary>
		/// Check consistency for Consistent, ToBeUpdatedWithoutSN and ToBeUpdatedWithSN
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsConsistentOrToBeUpdated(this DeviceConsistency consistency) =>
			(consistency == DeviceConsistency.Consistent) ||
			(consistency == DeviceConsistency.ToBeUpdatedWithoutSN) ||
			(consistency == DeviceConsistency.ToBeUpdatedWithSN);


		/// <summary>
		/// Check consistency for Consistent and ToBeRedundancyAligned
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean IsConsistentOrToBeRedundancyAligned(this DeviceConsistency consistency) => consistency == DeviceConsistency.Consistent || consistency == DeviceConsistency.ToBeRedundancyAligned;



		/// <summary>
		/// Only ToBeRedundancyAligned matches; Consistent does not, unlike
		/// IsConsistentOrToBeRedundancyAligned.
		/// </summary>
		public static Boolean IsToBeRedundancyAligned(this DeviceConsistency consistency) => consistency == DeviceConsistency.ToBeRedundancyAligned;




		/// <summary>
		/// Check if the device has a unique ID (SN)
		/// </summary>
		/// <param name="consistency"></param>
		/// <returns></returns>
		public static Boolean HasUniqueID(this DeviceConsistency consistency) =>
			(consistency == DeviceConsistency.ToBeAssociatedWithSN) ||
			(consistency == DeviceConsistency.ToBeDiscoveredWithSN) ||
			(consistency == DeviceConsistency.ToBeLinkedWithSN) ||
			(consistency == DeviceConsistency.Consistent) ||
			(consistency == DeviceConsistency.ToBeUpdatedWithSN);

		#endregion
	}
}
