/*
 * Keeps the virtual address of each of 16 network devices and of up to 32 child devices under
 * each, and converts them to and from fixed-width rows of a device table. Rows 0 to 3 each carry
 * four network device addresses. Each later row carries four child addresses of one network
 * device, with eight rows per network device. Cells are 16-bit values serialized with
 * BitConverter, so their byte order follows the host. Every cell holds 0xFFFF after construction
 * or Clear.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class SystemVirtualAddressMap
    {
        #region Constants

        /// <summary>
        /// Rows below this index form the network device area, where 4 rows of 4 cells cover all 16
        /// network devices.
        /// </summary>
        private static readonly ushort ChildDeviceAreaBaseIndex = 4;
        /// <summary>
        /// This is the number of rows per network device in the child area, since 8 rows of 4 cells
        /// cover its 32 child slots.
        /// </summary>
        private static readonly ushort ChildDeviceGroupRowCount = 8;
        private static ushort GroupCellCount = 4;

        #endregion

        #region Fields

        /// <summary>
        /// This is indexed by network device number minus 1, so only numbers 1 to 16 are valid.
        /// </summary>
        private readonly ushort[] _networkDeviceAddressMap;
        
        /// <summary>
        /// The first index is the network device number minus 1, and the second is the child device
        /// number minus 1, from 1 to 32.
        /// </summary>
        private readonly ushort[,] _childDevicesAddressMap;

        #endregion

        #region Properties

        /// <summary>
        /// The count is 4 network device rows plus 16 times 8 child rows, which is 132.
        /// </summary>
        public static ushort TableRowCount
        {
            get { return 132; }
        }
        #endregion

        #region Constructors & Destructors


        /// <summary>
        /// Constructs a new instance of this class
        /// </summary>
        public SystemVirtualAddressMap()
        {
            _networkDeviceAddressMap  = new ushort[1 * 16];
            _childDevicesAddressMap = new ushort[16, 32];
            // The constructor relies on Clear to fill the arrays; without it every cell would read
            // 0 instead of 0xFFFF.
            Clear();
        }

        #endregion

        #region Methods

        public void Clear()
        {
            for (int expanderIndex = 0; expanderIndex < 16; expanderIndex++)
            {
                _networkDeviceAddressMap[expanderIndex] = 0xFFFF;
                for (int deviceIndex = 0; deviceIndex < 32; deviceIndex++)
                {
                    _childDevicesAddressMap[expanderIndex, deviceIndex] = 0xFFFF;
                }
            }
        }

        public void SetNetworkDeviceAddress(byte number, ushort address)
        {
            // Numbers are 1-based, so 0 or any number above 16 makes the array access throw
            // IndexOutOfRangeException.
            _networkDeviceAddressMap[number - 1] = address;
        }

        public ushort GetNetworkDeviceAddress(byte number)
        {
            return _networkDeviceAddressMap[number - 1];
        }

        public void SetChildDeviceAddress(byte expander, byte device, ushort address)
        {
            // Both numbers are 1-based; an expander outside 1 to 16 or a device outside 1 to 32
            // throws IndexOutOfRangeException.
            _childDevicesAddressMap[expander - 1, device - 1] = address;
        }

        public ushort GetChildDeviceAddress(byte expander, byte device)
        {
            return _childDevicesAddressMap[expander - 1, device - 1];
        }

        public byte[] GetTableRow(ushort rowIndex)
        {
            // This bound is checked only in debug builds. In release, row 132 maps to expander
            // slot 16 and the array access throws.
            Debug.Assert(rowIndex < TableHelper.GetCapacity(TableID.VirtualAddressTable));
            List<byte> rowData = new List<byte>();
            if (rowIndex < ChildDeviceAreaBaseIndex)
            {
                // Network devices area
                int expanderIndex = rowIndex * 4;
                // Row r covers network devices 4r+1 to 4r+4; for example, row 2 reads slots 8 to
                // 11, which are devices 9 to 12.
                for (int cellIndex = 0; cellIndex < GroupCellCount; cellIndex++)
                {
                    int number = expanderIndex + cellIndex;
                    UInt16 rowCellData = _networkDeviceAddressMap[number];
                    // Each cell adds two bytes in host byte order, making an eight-byte row; on a
                    // little-endian host, 0x0123 becomes 0x23 then 0x01.
                    byte[] rawData = BitConverter.GetBytes(rowCellData);
                    rowData.AddRange(rawData);
                }
            }
            else
            {
                // Child devices area
                rowIndex -= ChildDeviceAreaBaseIndex;
                // Example: row 21 becomes 17 after removing the four network rows. The expander
                // slot is 17 / 8 = 2, which is network device 3, and the device slot is (17 - 16)
                // × 4 = 4, covering child devices 5 to 8.
                int expanderIndex = rowIndex / ChildDeviceGroupRowCount;
                int deviceIndex = (rowIndex - ChildDeviceGroupRowCount * expanderIndex) * GroupCellCount;
                for (int cellIndex = 0; cellIndex < GroupCellCount; cellIndex++)
                {
                    int index = deviceIndex + cellIndex;
                    UInt16 rowCellData = _childDevicesAddressMap[expanderIndex, index];
                    byte[] rawData = BitConverter.GetBytes(rowCellData);
                    rowData.AddRange(rawData);
                }
            }
            return rowData.ToArray();
        }

        public void SetTableRow(ushort rowIndex, byte[] rowData)
        {
            Debug.Assert(rowIndex < TableHelper.GetCapacity(TableID.VirtualAddressTable));
            // The loop below reads eight bytes from offset 0. In release builds a null array or
            // one shorter than eight bytes makes BitConverter throw, and only after earlier cells
            // have already been written.
            Debug.Assert(rowData != null && rowData.Length == TableHelper.GetRowLength(TableID.VirtualAddressTable));
            if (rowIndex < ChildDeviceAreaBaseIndex)
            {
                // Network devices area
                int expanderIndex = rowIndex * 4;                
                // cellIndex steps over byte offsets 0, 2, 4 and 6 while the target slot advances
                // by one per cell, which reverses what GetTableRow builds.
                for (int cellIndex = 0; cellIndex < GroupCellCount * 2; cellIndex += 2)
                {
                    UInt16 rowCellData = BitConverter.ToUInt16(rowData, cellIndex);
                    _networkDeviceAddressMap[expanderIndex] = rowCellData;
                    expanderIndex++;
                }
            }
            else
            {
                // Child devices area
                rowIndex -= ChildDeviceAreaBaseIndex;
                // This uses the same row-to-slot arithmetic as GetTableRow, so a row written here
                // reads back unchanged on the same host.
                int expanderIndex = rowIndex / ChildDeviceGroupRowCount;
                int deviceIndex = (rowIndex - ChildDeviceGroupRowCount * expanderIndex) * GroupCellCount;
                for (int cellIndex = 0; cellIndex < GroupCellCount * 2; cellIndex += 2)
                {
                    UInt16 rowCellData = BitConverter.ToUInt16(rowData, cellIndex);
                    _childDevicesAddressMap[expanderIndex, deviceIndex] = rowCellData;
                    deviceIndex++;
                }
            }
        }       
        
        /// <summary>
        /// Writes the map to the debug output as number:child - address lines, with network devices
        /// shown as child 00. Unless includeEmptyAddresses is set, cells holding 0 or 0xFFFF are
        /// skipped.
        /// </summary>
        public void DEBUG_TraceTable(bool includeEmptyAddresses = false)
        {
            Debug.WriteLine($"> VirtualAddressMap:");
            for (int n = 0; n < 16; n++)
            {
                ushort nTypeBasedVirtualAddress = _networkDeviceAddressMap[n];
                string networkDeviceNumber = (n + 1).ToString().PadLeft(2, '0');
                // The value 65535 is the 0xFFFF that Clear writes, so cleared cells are hidden
                // along with zeros.
                if (includeEmptyAddresses || ((nTypeBasedVirtualAddress != 0) && (nTypeBasedVirtualAddress != 65535)))
                {
                    string virtualAddress = nTypeBasedVirtualAddress.ToString().PadLeft(3, '0');
                    Debug.WriteLine($"{networkDeviceNumber}:00 - {virtualAddress}");
                }
                // Child entries are listed even when the line for their network device was
                // skipped.
                for (int d = 0; d < 32; d++)
                {
                    ushort dTypeBasedVirtualAddress = _childDevicesAddressMap[n, d];
                    if (includeEmptyAddresses || ((dTypeBasedVirtualAddress != 0) && (dTypeBasedVirtualAddress != 65535)))
                    {
                        string childDeviceNumber = (d + 1).ToString().PadLeft(2, '0');
                        string virtualAddress = dTypeBasedVirtualAddress.ToString().PadLeft(3, '0');
                        Debug.WriteLine($"{networkDeviceNumber}:{childDeviceNumber} - {virtualAddress}");
                    }
                }
            }
        }

        #endregion
    }
}
