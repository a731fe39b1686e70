/*
 * Remote operation commands as int values 0 to 10; None (0) names no command, and the rest begin
 * or end programming or work on table data.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
	public enum ProcedureCommand_RemoteOperation
	{
		None = 0,
		BeginProgramming = 1,
		EndProgramming = 2,
		LoadTable = 3,
        StoreTable = 4,
		UndoTable = 5,
        ClearTempTable = 6,
		ReadTempTableRow = 7,
		WriteTempTableRow = 8,
		ReadTableRow = 9,
        WriteStoreTableRow = 10,
    }
}
