/*
 * Reads a virtual address from the first two bytes of the eight-byte internal state data.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator
{
    public class ProcedureInternalStateData_ReadSlaveTranslator
    {
        public ushort VirtualAddress { get; internal set; }

        public ProcedureInternalStateData_ReadSlaveTranslator(byte[] rawInternalStateData)
        {
            Debug.Assert(rawInternalStateData != null);

            // BitConverter follows the machine's byte order, so on a little-endian host byte 0 is
            // the low byte.
            this.VirtualAddress = BitConverter.ToUInt16(rawInternalStateData, 0);
        }
    }
}
