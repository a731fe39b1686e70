namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// Values form the high byte of EventIdentifier; 0x00 and 0x7F are reserved.
	/// </summary>
	public enum EventType : byte
	{
		_Reserved1 = 0x00,

		ChildDeviceAlarm = 0x01,
		ChildDeviceFault = 0x02,
		ExpanderFault = 0x03,
		Tamper = 0x04,
		Commissioning = 0x05,
		Lifecycle = 0x06,
		Output = 0x07,
		Debug = 0x08,
		SmartEvacuationLight_Cloud = 0x09, // 9

		_Reserved2 = 0x7F,

		// Other names of the same values, as the callers write them.
		NetworkDevice = Lifecycle,
		OperationalStatus = Commissioning,
		SystemDiagnostics = Commissioning
	}
}
