/*
 * Decodes a 20-byte hardware description of an endpoint into read-only properties; only bytes 0 to
 * 12 are read.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    public class TargetEndpointHardwareData
    {
        public const int RAW_DATA_LENGTH = 20;

        public DeviceType                   DeviceType { get; private set; }
        public byte                         DeviceSubtype { get; private set; }
        public DeviceIdentifier             DeviceIdentifier { get; private set; }
        public ulong                        UniqueID { get; private set; }
        public FrequencyBand                FrequencyBand { get; private set; }
        public System.Version               FirmwareVersion { get; private set; }
        public byte                         Address { get; private set; }
        public byte                         CustomerCode { get; private set; }


        public TargetEndpointHardwareData(byte[] rawBytes)
        {
            Debug.Assert(rawBytes != null);
            Debug.Assert(rawBytes.Length == RAW_DATA_LENGTH);

            DeviceType       = (DeviceType) rawBytes[0];
            DeviceSubtype    = rawBytes[1];

            // The success flag of TryGetIdentifier is ignored, so DeviceIdentifier takes whatever
            // the out parameter holds.
            DeviceIdentifierHelper.TryGetIdentifier(DeviceType, DeviceSubtype, out DeviceIdentifier deviceIdentifier);
            DeviceIdentifier = deviceIdentifier;

            // Bytes 2 to 6 form a 40-bit unique ID, most significant byte first: 01 02 03 04 05
            // gives 0x0102030405, the same layout TargetEndpointSettings uses.
            UniqueID         = ((ulong) rawBytes[2] << 32) 
							 | ((ulong) rawBytes[3] << 24) 
							 | ((ulong)rawBytes[4] << 16)
							 | ((ulong)rawBytes[5] << 8)
							 | rawBytes[6];

            FrequencyBand    = (FrequencyBand) rawBytes[7];

            // Bytes 8, 9 and 10 become major, minor and build, so 5, 41, 1 reads as version
            // 5.41.1.
            FirmwareVersion  = new System.Version(rawBytes[8], rawBytes[9], rawBytes[10]);
            Address          = rawBytes[11];
            CustomerCode     = rawBytes[12];
        }
    }

}
