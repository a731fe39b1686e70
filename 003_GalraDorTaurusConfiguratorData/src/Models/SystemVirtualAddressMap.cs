/*
 * Holds the virtual addresses of 16 network devices and of 32 child devices under each of 16
 * expanders, and converts them to and from virtual-address table rows. Setters and getters take
 * 1-based numbers, while rows are 0-based. Rows 0–3 hold network-device addresses, four per row.
 * Each later block of 8 rows holds one expander's 32 child addresses. Every row holds four 2-byte
 * addresses in BitConverter byte order, and 0xffff marks an empty slot after Clear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Exceptions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GetText;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class SystemVirtualAddressMap
    {
        #region Constants
        /// <summary>
        /// Number of first area row containing child device addresses
        /// </summary>
        private static readonly UInt16 ChildDeviceAreaBaseIndex = 4;

        /// <summary>
        /// Number of rows to change neighbour expander
        /// </summary>
        private static readonly UInt16 ChildDeviceGroupRowCount = 8;

        /// <summary>
        /// Storage size of each address
        /// </summary>
        private static readonly UInt16 GroupCellCount = 4;
        #endregion

        #region Private variables
        private readonly UInt16[] _networkDeviceAddressMap;
        private readonly UInt16[,] _childDevicesAddressMap;
        #endregion

        #region Properties
        /// <summary>
        /// 4 + 16 × 8 = 132 rows, so valid row indexes are 0..131; a higher index would give an
        /// expander index of 16 or more.
        /// </summary>
        public static UInt16 TableRowCount { get => (UInt16)(ChildDeviceAreaBaseIndex + 16 * ChildDeviceGroupRowCount); }
        #endregion

        #region Ctor/dtor
        /// <summary>
        /// Creates a VirtualNetworkDevice collection map
        /// </summary>
        public SystemVirtualAddressMap()
        {
            _networkDeviceAddressMap = new UInt16[16];
            _childDevicesAddressMap = new UInt16[16, 32];
            Clear();
        }
        #endregion

        #region Public methods
        public void Clear()
        {
            for (var i = 0; i < 16; i++)
            {
                // 0xffff is the empty-slot marker, which DEBUG_TraceTable also skips.
                _networkDeviceAddressMap[i] = 0xffff;
                for (var j = 0; j < 32; j++)
                    _childDevicesAddressMap[i, j] = 0xffff;
            }
        }

        public void SetNetworkDeviceAddress(byte number, UInt16 address)
        {
            // Numbers 1..16 map to slots 0..15; number 0 gives index -1 and throws
            // IndexOutOfRangeException.
            _networkDeviceAddressMap[number - 1] = address;
        }

        public UInt16 GetNetworkDeviceAddress(byte number)
        {
            return _networkDeviceAddressMap[number - 1];
        }

        public void SetChildDeviceAddress(byte expander, byte device, UInt16 address)
        {
            // Expander 1..16 and device 1..32, both 1-based.
            _childDevicesAddressMap[expander - 1, device - 1] = address;
        }

        public UInt16 GetChildDeviceAddress(byte expander, byte device)
        {
            return _childDevicesAddressMap[expander - 1, device - 1];
        }

        public byte[] GetTableRow(UInt16 rowIndex)
        {
            Debug.Assert(rowIndex < TableHelper.GetCapacity(TableID.VirtualAddressTable));

            var list = new List<byte>();
            if (rowIndex < ChildDeviceAreaBaseIndex)
            {
                // Row r covers network devices 4r+1..4r+4; row 2, for example, reads slots 8..11.
                var firstIndex = rowIndex * 4;
                for (var i = 0; i < GroupCellCount; i++)
                {
                    var address = _networkDeviceAddressMap[firstIndex + i];
                    var bytes = BitConverter.GetBytes(address);
                    list.AddRange(bytes);
                }
            }
            else
            {
                // Worked example: row 21 becomes 17, expanderIndex = 17 / 8 = 2 and i0 = (17 − 16)
                // × 4 = 4, so the row holds expander 3's devices 5..8.
                rowIndex -= ChildDeviceAreaBaseIndex;
                var expanderIndex = rowIndex / ChildDeviceGroupRowCount;
                var i0 = (rowIndex - ChildDeviceGroupRowCount * expanderIndex) * GroupCellCount;

                for (var i = 0; i < GroupCellCount; i++)
                {
                    var address = _childDevicesAddressMap[expanderIndex, i0 + i];
                    var bytes = BitConverter.GetBytes(address);
                    list.AddRange(bytes);
                }
            }

            // Always 8 bytes: four addresses of 2 bytes each.
            var ret = list.ToArray();
            return ret;
        }

        public void SetTableRow(UInt16 rowIndex, byte[] rowData)
        {
            Debug.Assert(rowIndex < TableHelper.GetCapacity(TableID.VirtualAddressTable));
            Debug.Assert(rowData != null && rowData.Length == TableHelper.GetRowLength(TableID.VirtualAddressTable));

            if (rowIndex < ChildDeviceAreaBaseIndex)
            {
                // Mirrors GetTableRow: bytes at offsets 0, 2, 4 and 6 become four consecutive
                // network-device slots.
                var index = rowIndex * 4;
                for (int i = 0; i < 2 * GroupCellCount; i += 2)
                {
                    var address = BitConverter.ToUInt16(rowData, i);
                    _networkDeviceAddressMap[index] = address;
                    index++;
                }
            }
            else
            {
                // Same row-to-slot arithmetic as GetTableRow, so a row written here reads back
                // unchanged.
                rowIndex -= ChildDeviceAreaBaseIndex;
                var expanderIndex = rowIndex / ChildDeviceGroupRowCount;
                var i0 = (rowIndex - ChildDeviceGroupRowCount * expanderIndex) * GroupCellCount;

                for (var i = 0; i < 2 * GroupCellCount; i += 2)
                {
                    var address = BitConverter.ToUInt16(rowData, i);
                    _childDevicesAddressMap[expanderIndex, i0] = address;
                    i0++;
                }
            }
        }

        /// <summary>
        /// Calls to this method are left out of builds compiled without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public void DEBUG_TraceTable(bool includeEmptyAddresses = false)
        {
            var padding = 3;
            Debug.WriteLine("> VirtualAddressMap:");
            for (int i = 0; i < 16; i++)
            {
                var address = _networkDeviceAddressMap[i];
                var e = ((i + 1).ToString()).PadLeft(2, '0');
                // Lines read "EE:00 - sss" for a network device and "EE:DD - sss" for a child. For
                // example, expander 3, device 5 at address 42 prints "03:05 - 042". Addresses 0
                // and 0xffff are skipped unless includeEmptyAddresses is true.
                if (includeEmptyAddresses || (address != 0 && address != 0xffff))
                {
                    var s = address.ToString().PadLeft(padding, '0');
                    Debug.WriteLine(e + ":00 - " + s);
                }
                for (int j = 0; j < 32; j++)
                {
                    address = _childDevicesAddressMap[i, j];
                    if (includeEmptyAddresses || (address != 0 && address != 0xffff))
                    {
                        var d = ((j + 1).ToString()).PadLeft(2, '0');
                        var s = address.ToString().PadLeft(padding, '0');
                        Debug.WriteLine(e + ":" + d + " - " + s);
                    }
                }
            }
        }
        #endregion
    }
}
