namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Subtypes of the Commissioning events (EventType.SystemDiagnostics) that the configurator
	/// records for the system.
	/// </summary>
	public enum SystemDiagnosticsEventsSubtype : byte
	{
		ClearEvents = (byte)EventSubtype_Commissioning.EventLogCleared
	}
}
