/*
 * Holds the identity of one discovered Bluetooth LE device. Each constructor fills either a device
 * ID or a Bluetooth address: the ID-based ones leave the address at zero and the address-based one
 * leaves the ID null, so a consumer can tell which form it received.
 */
using System.Diagnostics;
using Windows.Devices.Enumeration;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    class BluetoothLEDeviceInformation
    {
        public string DeviceName { get; private set; }
        public string DeviceID { get; private set; }

        public ulong BluetoothAddress { get; private set; }

        public BluetoothLEDeviceInformation(DeviceInformation deviceInfo)
        {
            Debug.Assert(deviceInfo != null);

            DeviceName = deviceInfo.Name;
            DeviceID = deviceInfo.Id;
            BluetoothAddress = 0;
        }

        public BluetoothLEDeviceInformation(string deviceID, string deviceName)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(deviceID));

            DeviceName = deviceName;
            DeviceID = deviceID;
            BluetoothAddress = 0;
        }

        public BluetoothLEDeviceInformation(ulong bluetoothAddress, string deviceName)
        {
            DeviceName = deviceName;
            DeviceID = null;
            BluetoothAddress = bluetoothAddress;
        }
    }
}
