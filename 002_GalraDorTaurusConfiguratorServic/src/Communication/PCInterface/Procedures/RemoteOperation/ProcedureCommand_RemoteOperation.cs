/*
 * Remote operation sub-commands, numbered by position from None 0 to WriteStoreTableRow 10.
 * Several names repeat CommandCode members with different values: ReadTableRow is 9 here but 0x0A
 * in CommandCode, so never convert between the two enums by value.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public enum ProcedureCommand_RemoteOperation
    {
        None = 0,

        //OUT/IN TABLE
        BeginProgramming = 0x01,        //When AppMCU receives this command it forwards ChildID = BROADCAST        
        EndProgramming,                 //When AppMCU receives this command it forwards ChildID = BROADCAST

        /// <summary>
        /// Values 3 to 6 act on a whole table rather than on single rows.
        /// </summary>
        LoadTable,                      //Only in the case ChildID of Expander   1) A load command on VirtualTable
		StoreTable,					    //Only in the case ChildID of Expander   1) A store command from TempTable or from VirtualTable, depending on LastModificationInfo parameter of the Expander
		UndoTable,					    //Only in the case ChildID of Expander   1) A reload command from VirtualTable
		ClearTempTable,					//Only in the case ChildID of Expander   1) A clear command on TempTable

		//IN TABLE
		ReadTempTableRow,			    //Only in the case ChildID of Expander   1) A read command on TempTable   2) A read command on RealTable if synchronized
		WriteTempTableRow,			    //Only in the case ChildID of Expander   1) A write on TempTable   2) A write on RealTable if synchronized

		/// <summary>
		/// Values 9 and 10 handle single rows of the real table.
		/// </summary>
		ReadTableRow,				    //Only in the case ChildID of Expander   1) A read command on RealTable
		WriteStoreTableRow,			    //Only in the case ChildID of Expander   1) A write command on RealTable and VirtualTable
							 
    };
}
