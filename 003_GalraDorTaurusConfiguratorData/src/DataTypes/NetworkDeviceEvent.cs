namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Subtypes of the Lifecycle events (EventType.NetworkDevice) that the configurator records for
	/// a network device.
	/// </summary>
	public enum NetworkDeviceEvent : byte
	{
		NeedRedundancyAlignment = (byte)EventSubtype_Lifecycle.RedundancyAlignmentRequired
	}
}
