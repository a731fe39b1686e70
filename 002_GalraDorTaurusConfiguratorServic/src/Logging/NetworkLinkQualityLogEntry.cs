/*
 * Holds a link-quality record for a network device with up to sixteen nullable expander signal
 * readings. The readings live in one private array that both the sixteen named properties and the
 * integer indexer read and write. The class derives directly from LogEntry and keeps its own
 * ExpanderNumber rather than using NetworkDeviceLogEntry.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    public class NetworkLinkQualityLogEntry : LogEntry
    {
        public byte ExpanderNumber  { get; set; }
        /// <summary>
        /// Named properties are one-based while the array is zero-based: RSSI_Expander_01 maps to
        /// slot 0 and RSSI_Expander_16 to slot 15.
        /// </summary>
        public sbyte? RSSI_Expander_01 { get { return _rssiExpanders[0]; } set { _rssiExpanders[0] = value; } }
        public sbyte? RSSI_Expander_02 { get { return _rssiExpanders[1]; } set { _rssiExpanders[1] = value; } }
        public sbyte? RSSI_Expander_03 { get { return _rssiExpanders[2]; } set { _rssiExpanders[2] = value; } }
        public sbyte? RSSI_Expander_04 { get { return _rssiExpanders[3]; } set { _rssiExpanders[3] = value; } }
        public sbyte? RSSI_Expander_05 { get { return _rssiExpanders[4]; } set { _rssiExpanders[4] = value; } }
        public sbyte? RSSI_Expander_06 { get { return _rssiExpanders[5]; } set { _rssiExpanders[5] = value; } }
        public sbyte? RSSI_Expander_07 { get { return _rssiExpanders[6]; } set { _rssiExpanders[6] = value; } }
        public sbyte? RSSI_Expander_08 { get { return _rssiExpanders[7]; } set { _rssiExpanders[7] = value; } }
        public sbyte? RSSI_Expander_09 { get { return _rssiExpanders[8]; } set { _rssiExpanders[8] = value; } }
        public sbyte? RSSI_Expander_10 { get { return _rssiExpanders[9]; } set { _rssiExpanders[9] = value; } }
        public sbyte? RSSI_Expander_11 { get { return _rssiExpanders[10]; } set { _rssiExpanders[10] = value; } }
        public sbyte? RSSI_Expander_12 { get { return _rssiExpanders[11]; } set { _rssiExpanders[11] = value; } }
        public sbyte? RSSI_Expander_13 { get { return _rssiExpanders[12]; } set { _rssiExpanders[12] = value; } }
        public sbyte? RSSI_Expander_14 { get { return _rssiExpanders[13]; } set { _rssiExpanders[13] = value; } }
        public sbyte? RSSI_Expander_15 { get { return _rssiExpanders[14]; } set { _rssiExpanders[14] = value; } }
        public sbyte? RSSI_Expander_16 { get { return _rssiExpanders[15]; } set { _rssiExpanders[15] = value; } }

        /// <summary>
        /// Takes the zero-based slot, so index 0 is the same value as RSSI_Expander_01; any index
        /// outside 0 to 15 throws IndexOutOfRangeException from the array.
        /// </summary>
        public sbyte?  this[int index] { get { return _rssiExpanders[index]; } set { _rssiExpanders[index] = value; } }

        private readonly sbyte?[] _rssiExpanders;

        public NetworkLinkQualityLogEntry() : base()
        {
            ExpanderNumber = 0;

            // The array length fixes the sixteen-slot limit, and every slot starts as null, so a
            // reading that was never set reads back as null rather than as a number.
            _rssiExpanders = new sbyte?[16];
            for (int i = 0; i < _rssiExpanders.Length; i++)
            {
                _rssiExpanders[i] = null;
            }
        }
    }
}
