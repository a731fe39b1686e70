namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
	public enum ProcedureID : byte
	{
		None = 0, 
		UpdateChildDevice = 1,
		/// <summary>
		/// Value 2 is unassigned; the numbering jumps from 1 to 3.
		/// </summary>
		ProgramExpander = 3, 
		NetworkDiscovery = 4, 
		RemoteOperation = 5,
		Link = 6,
		RemoteLink = 7,
		DeleteChildDevice = 8,
		UpdateSlaveTranslator = 9,
		ReadSlaveTranslator = 10,
		/// <summary>
		/// A panel that has just reset reports no last procedure.
		/// </summary>
		Reset = None,
	}
}
