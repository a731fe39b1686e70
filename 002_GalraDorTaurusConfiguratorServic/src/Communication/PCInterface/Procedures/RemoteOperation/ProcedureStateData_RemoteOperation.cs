/*
 * Typed view of a remote operation status answer; unlike the other procedure views it sets no
 * InternalMessage, which stays empty.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public class ProcedureStateData_RemoteOperation : ProcedureStateData
    {
        /// <summary>
        /// Cast on each read from the raw bytes that the base class parses.
        /// </summary>
        public ProcedureResult_RemoteOperation Result => (ProcedureResult_RemoteOperation)this.RawResult;
        public ProcedureInternalState_RemoteOperation InternalState => (ProcedureInternalState_RemoteOperation)this.RawInternalState;

        public ProcedureStateData_RemoteOperation(byte[] answerData)
            :
            base(answerData)
        {
        }
    }
}
