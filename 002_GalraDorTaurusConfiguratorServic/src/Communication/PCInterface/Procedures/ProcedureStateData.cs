/*
 * Base holder for a procedure status answer; it splits a 12-byte payload into fixed fields that
 * subclasses read as typed values.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public class ProcedureStateData
    {
        public ProcedureID LastID { get; private set; }
        public ProcedureState State { get; private set; }
        public byte RawResult { get; private set; }
        public byte RawInternalState { get; private set; }
        protected byte[] RawInternalStateData { get; private set; }
        public string InternalMessage { get; protected set; }

        /// <summary>
        /// Layout: byte 0 is the identifier, 1 the state, 2 the result, 3 the internal state, and
        /// 4-11 the eight bytes of internal state data. Only the debug assertion checks the length.
        /// </summary>
        internal ProcedureStateData(byte[] answerData)
        {
            Debug.Assert(answerData != null && answerData.Length == 12);

            this.LastID = (ProcedureID)answerData[0];
            this.State = (ProcedureState)answerData[1];
            this.RawResult = answerData[2];
            this.RawInternalState = answerData[3];

            this.RawInternalStateData = new byte[8];

            Array.Copy(answerData, 4, this.RawInternalStateData, 0, this.RawInternalStateData.Length);

            // Starts empty; subclass constructors overwrite it according to the internal state.
            this.InternalMessage = string.Empty;
        }
    }
}
