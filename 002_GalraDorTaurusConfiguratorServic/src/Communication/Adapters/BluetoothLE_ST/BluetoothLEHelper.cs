/*
 * Builds Bluetooth LE scan filters and converts between the numeric unique ID and the moniker
 * text. GetUniqueID reads back, as text, the ID that GetMoniker encodes. GetRequestDeviceOptions
 * uses GetUniqueID to narrow a scan to a single device name.
 */
using System;
using System.Text;
using InTheHand.Bluetooth;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST
{
    internal static class BluetoothLEHelper
    {
        internal static RequestDeviceOptions GetDefaultRequestDeviceOptions()
        {
            BluetoothLEScanFilter scanFilter = new BluetoothLEScanFilter();
            scanFilter.NamePrefix = BluetoothLEConstants.DEVICE_NAME_PREFIX;
            scanFilter.Services.Add(BluetoothLEConstants.SERVICE_UUID);
            RequestDeviceOptions requestDeviceOptions = new RequestDeviceOptions();
            requestDeviceOptions.Filters.Add(scanFilter);
            return requestDeviceOptions;
        }

        /// <summary>
        /// Extends the name prefix with the unique ID text taken from the device ID, so only one
        /// instrument's name matches. The device ID must start with ten hex digits.
        /// </summary>
        internal static RequestDeviceOptions GetRequestDeviceOptions(String deviceID)
        {
            String uniqueID = GetUniqueID(deviceID);
            BluetoothLEScanFilter scanFilter = new BluetoothLEScanFilter();
            scanFilter.NamePrefix = BluetoothLEConstants.DEVICE_NAME_PREFIX + uniqueID;
            scanFilter.Services.Add(BluetoothLEConstants.SERVICE_UUID);
            RequestDeviceOptions requestDeviceOptions = new RequestDeviceOptions();
            requestDeviceOptions.Filters.Add(scanFilter);
            return requestDeviceOptions;
        }

        /// <summary>
        /// Takes the low 40 bits as five bytes, most significant first, appends their XOR as a
        /// check byte, and writes each byte as two uppercase hex digits. Example: 0x0102030405
        /// gives bytes 01 02 03 04 05, check byte 01^02^03^04^05 = 01, moniker 010203040501.
        /// PadLeft keeps 0x05 as 05 rather than 5.
        /// </summary>
        internal static String GetMoniker(UInt64 uniqueID)
        {
            Byte[] byteArray = new Byte[6];
            byteArray[0] = (Byte)((uniqueID >> 32) & 0x00000000000000FF);
            byteArray[1] = (Byte)((uniqueID >> 24) & 0x00000000000000FF);
            byteArray[2] = (Byte)((uniqueID >> 16) & 0x00000000000000FF);
            byteArray[3] = (Byte)((uniqueID >> 8) & 0x00000000000000FF);
            byteArray[4] = (Byte)((uniqueID >> 0) & 0x00000000000000FF);
            byteArray[5] = (Byte)(byteArray[0] ^ byteArray[1] ^ byteArray[2] ^ byteArray[3] ^ byteArray[4]);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var value in byteArray)
            {
                stringBuilder.Append(value.ToString(@"X").PadLeft(2, '0'));
            }
            String moniker = stringBuilder.ToString();
            return moniker;
        }

        /// <summary>
        /// Reads the first ten characters as the 40-bit ID and ignores the check byte; a string
        /// shorter than ten characters makes Substring throw.
        /// </summary>
        internal static String GetUniqueID(String moniker)
        {
            String uniqueIDHex = moniker.Substring(0, 10);
            UInt64 uniqueID = UniqueIDHelper.FromHexString(uniqueIDHex);
            String uniqueIDString = UniqueIDHelper.ToString(uniqueID);
            return uniqueIDString;
        }


    }
}
