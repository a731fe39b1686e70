/*
 * Parses the fixed-layout internal state block of a network discovery status into named fields.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
    public class ProcedureInternalStateData_NetworkDiscovery
    {
        #region Public types
        /// <summary>
        /// Byte-backed, with implicit values 0 to 8 in declaration order; the raw byte at offset 3
        /// is cast to it.
        /// </summary>
        public enum FailureReason : byte
        {
            ExpandersNotFound,
            NoReplyToGetData,
            NoReplyToSendRouting,
            CannotCalculateRouting,
            CannotCalculate2ndPath,
            NoReplyToExpGetData,
            NoReplyToWriteConfig,
            NoExpanders,
            Aborted
        }
        #endregion
        #region Public properties
        public byte TimerValue { get; internal set; }
        public byte ExpanderNumber { get; internal set; }
        public byte UpdatingChildIndex { get; internal set; }
        public FailureReason FailReason { get; internal set; }
        public ushort ExpandersMask { get; internal set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Reads bytes 0 to 3 as single fields and bytes 4 to 5 as a ushort in the machine's byte
        /// order, so the array needs at least six bytes. For example, bytes 3 to 5 of 0x00, 0x05,
        /// 0x00 give ExpandersNotFound and mask 5 on a little-endian machine. Unknown reason bytes
        /// are cast unchanged.
        /// </summary>
        public ProcedureInternalStateData_NetworkDiscovery(byte[] rawInternalStateData)
        {
            Debug.Assert(rawInternalStateData != null);

            TimerValue = rawInternalStateData[0];
            ExpanderNumber = rawInternalStateData[1];
            UpdatingChildIndex = rawInternalStateData[2];
            FailReason = (FailureReason)rawInternalStateData[3];
            ExpandersMask = BitConverter.ToUInt16(rawInternalStateData, 4);
        }
        #endregion
    }
}
