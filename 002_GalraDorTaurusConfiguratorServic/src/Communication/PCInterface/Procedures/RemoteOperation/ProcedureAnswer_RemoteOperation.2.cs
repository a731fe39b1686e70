namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
	/// <summary>
	/// Codes 3 to 7 match the AnswerCode members of the same name; 1 and 2 are unassigned.
	/// </summary>
	public enum ProcedureAnswer_RemoteOperation
	{
		Success = 0,
		InvalidCommand = 3,
		InvalidData = 4,
		InvalidOperation = 5,
		InvalidMemoryState = 6,
		InvalidProcedureState = 7,
		LocalTimeout = 8,
		RemoteTimeout = 9,
		/// <summary>
		/// The remote expander acknowledged the operation.
		/// </summary>
		Ack = Success,
	}
}
