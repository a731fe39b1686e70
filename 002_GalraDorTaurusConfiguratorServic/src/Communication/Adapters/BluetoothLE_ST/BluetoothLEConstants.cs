/*
 * Fixed Bluetooth LE identifiers: the instrument's service UUID with its notify and write
 * characteristics, and the name prefix that scans filter on and that is stripped from a device
 * name to read its unique ID.
 */
using System;
using InTheHand.Bluetooth;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST
{
    internal static class BluetoothLEConstants
    {
        /* USER SERVICE  */
        internal static readonly BluetoothUuid SERVICE_UUID = BluetoothUuid.FromGuid(Guid.Parse(@"d973f2e0-b19e-11e2-9e96-0800200c9a66"));
        /* NOTIFY CHARACTERISTIC  */
        internal static readonly BluetoothUuid NOTIFY_CHAR_UUID = BluetoothUuid.FromGuid(Guid.Parse(@"d973f2e1-b19e-11e2-9e96-0800200c9a66"));
        /* WRITE CHARACTERISTIC  */
        internal static readonly BluetoothUuid WRITE_CHAR_UUID = BluetoothUuid.FromGuid(Guid.Parse(@"d973f2e2-b19e-11e2-9e96-0800200c9a66"));

        public const String DEVICE_NAME_PREFIX = @"TRX_UID";
    }
}
