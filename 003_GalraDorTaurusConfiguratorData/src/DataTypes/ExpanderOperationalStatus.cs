namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Subtypes of the Commissioning events (EventType.OperationalStatus) that the configurator
	/// records for an expander.
	/// </summary>
	public enum ExpanderOperationalStatus : byte
	{
		EventLogCleared = (byte)EventSubtype_Commissioning.EventLogCleared
	}
}
