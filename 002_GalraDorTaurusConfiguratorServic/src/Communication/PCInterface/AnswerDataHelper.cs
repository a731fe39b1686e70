/*
 * Decodes the byte payloads of answers into typed objects. Most methods either hand the whole
 * array to a data type's constructor or read fixed offsets themselves. The fixed-layout methods
 * expect an exact length, which is checked only by Debug.Assert in debug builds. Multi-byte fields
 * are read with BitConverter, which follows the platform's byte order.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public static class AnswerDataHelper
    {
        /// <summary>
        /// The first byte names the procedure and picks which ProcedureStateData subclass parses
        /// the full array, byte 0 included. An ID without a case falls back to the base
        /// ProcedureStateData. An empty array throws IndexOutOfRangeException on answerData[0].
        /// </summary>
        public static ProcedureStateData GetProcedureStateData(byte[] answerData)
        {
            var procedureID = (ProcedureID) answerData[0];

            switch (procedureID)
            {
				case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.UpdateChildDevice:
					return new ProcedureStateData_UpdateChildDevice(answerData);

				case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.NetworkDiscovery:
					return new ProcedureStateData_NetworkDiscovery(answerData);

				case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.RemoteOperation:
					return new ProcedureStateData_RemoteOperation(answerData);

                case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.Link:
                    return new ProcedureStateData_Link(answerData);

                case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.RemoteLink:
                    return new ProcedureStateData_RemoteLink(answerData);
				
                case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.UpdateSlaveTranslator:
                    return new ProcedureStateData_UpdateSlaveTranslator(answerData);

                case GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ProcedureID.ReadSlaveTranslator:
                    return new ProcedureStateData_ReadSlaveTranslator(answerData);

				default:
					return new ProcedureStateData(answerData);
			}
		}

		public static IdentificationData GetIdentificationData(byte[] answerData)
			=> new IdentificationData(answerData);

		/// <summary>
		/// Eight bytes hold four 16-bit values at offsets 0, 2, 4 and 6: first event, last power-on
		/// event, last event and log capacity.
		/// </summary>
		public static EventPointers GetEventPointersData(byte[] answerData)
		{
			Debug.Assert(answerData != null);
			Debug.Assert(answerData.Length == 8);

			EventPointers eventPointers = new EventPointers
			{
				FirstEventIndex = System.BitConverter.ToUInt16(answerData, 0),
				LastPowerOnEventIndex = System.BitConverter.ToUInt16(answerData, 2),
				LastEventIndex = System.BitConverter.ToUInt16(answerData, 4),
				EventLogCapacity = System.BitConverter.ToUInt16(answerData, 6)
			};

			return eventPointers;
		}

		/// <summary>
		/// Sixteen bytes, laid out as: 0 type plus restored flag, 1 subtype, 2-3 optional data, 4
		/// expander, 5 device, 6-7 virtual address, 8 device type, 9 device subtype, and 10 onward
		/// timestamp.
		/// </summary>
		public static Event GetEventData(byte[] answerData)
		{
			Debug.Assert(answerData != null);
			Debug.Assert(answerData.Length == 16);

			Event eventData = new Event();

			// The top bit of byte 0 marks a restored event, and it is cleared in the caller's own
			// array before the type is read, so this call changes the array. For example, 0x85
			// gives Restored = true and EventType 0x05, while 0x05 leaves Restored at its default.
			if ((answerData[0] & 0x80) != 0)
			{
				eventData.Restored = true;
				answerData[0] &= 0x7F;
			}
			eventData.EventType = (EventType)answerData[0];

			eventData.EventSubtype = answerData[1];
			eventData.OptionalData = System.BitConverter.ToUInt16(answerData, 2);

			// Only the low 5 bits hold the expander number (0-31) and only the low 6 bits the
			// device number (0-63); higher bits are dropped, so 0xE3 gives expander 3.
			eventData.ExpanderNumber = Convert.ToByte(answerData[4] & 0x1F);
			eventData.DeviceNumber   = Convert.ToByte(answerData[5] & 0x3F);

			eventData.VirtualAddress = System.BitConverter.ToUInt16(answerData, 6);
			eventData.DeviceType     = (DeviceType)answerData[8];

			eventData.DeviceSubtype  = answerData[9];
			eventData.Timestamp      = TimestampHelper.TryGetTimestamp(answerData, 10);
			
			return eventData;
		}

		public static InvalidMemoryStateData GetInvalidMemoryStateData(byte[] answerData) => new InvalidMemoryStateData(answerData);

        /// <summary>
        /// Both single-byte results are cast straight to their enum without a range check, so an
        /// undefined byte yields an unnamed enum value.
        /// </summary>
        public static DeviceCommandFailedReason GetDeviceCommandFailedReason(byte[] answerData)
        {
            Debug.Assert(answerData != null);
            Debug.Assert(answerData.Length == 1);

            return (DeviceCommandFailedReason) answerData[0];
        }

        public static  SystemValidationResult_Evmeria GetLeaveMaintenanceModeResult_Evmeria(byte[] answerData)
        {
            Debug.Assert(answerData != null);
            Debug.Assert(answerData.Length == 1);

            return (SystemValidationResult_Evmeria) answerData[0];
        }

        public static LastModificationData GetLastModificationData(byte[] answerData)
			=> new LastModificationData(answerData);
	}
}
