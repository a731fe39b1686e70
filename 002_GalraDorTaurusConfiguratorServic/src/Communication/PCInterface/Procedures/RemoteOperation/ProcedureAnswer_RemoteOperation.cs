/*
 * Answer codes for a remote operation. Values 1 and 2 are unused, and InvalidCommand 3 through
 * InvalidProcedureState 7 carry the same numbers as the matching AnswerCode members.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public enum ProcedureAnswer_RemoteOperation
    {
        Success = 0,
        InvalidCommand = 3,
        InvalidData,                //It comes from single device to PC, when it has originally been forwarded by Child Expander from PC with SendToChildResult = 4
        InvalidOperation,           //It comes from single device to PC, when it has originally been forwarded by Child Expander from PC with SendToChildResult = 5 
		InvalidMemoryState,         //It comes from single device to PC, when it has originally been forwarded by Child Expander from PC with SendToChildResult = 6 or The ChildID does not correspond with the child device noUniqueID
		InvalidProcedureState,      //This error is related to PC and AppMCU of ChildExpander
		/// <summary>
		/// LocalTimeout is 8 and RemoteTimeout is 9, but in AnswerCode those numbers mean
		/// SurveyProgress and Dongle_ProductionCommandAnswer, so these two do not line up with
		/// AnswerCode.
		/// </summary>
		LocalTimeout,
        RemoteTimeout          //This error may occur only between PC and Child Expander. It comes from single device to PC, but it has been from ProcedureRemoteOperation into Expander. If the single device does not understand command it answers with SendToChildResult = 3 so that Expander sends to PC an error answer = 3
	};
}
