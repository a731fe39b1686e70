namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
	/// <summary>
	/// Values 0 to 2 in one byte; no higher value has a member.
	/// </summary>
	public enum ProcedureState : byte
	{
		Inactive = 0x00,
		Running = 0x01,
		WaitingStep = 0x02,
		/// <summary>
		/// No procedure is running.
		/// </summary>
		None = Inactive,
	}
}
