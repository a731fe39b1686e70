/*
 * Reports Bluetooth LE failures with localized messages. One constructor turns a GATT
 * communication status into a message and asserts, in debug builds, that the status is not
 * Success. The parameterless constructor uses a generic unexpected-error message.
 */
using System;
using System.Diagnostics;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    public class BluetoothLEException : Exception
    {
        private static string _GetMessage(GattCommunicationStatus status)
        {
            switch (status)
            {
                case GattCommunicationStatus.Success:
                    return GettextHelper.Catalog.GetString("Success");

                case GattCommunicationStatus.Unreachable:
                    return GettextHelper.Catalog.GetString("Device unreachable");

                case GattCommunicationStatus.ProtocolError:
                    return GettextHelper.Catalog.GetString("Protocol error");

                case GattCommunicationStatus.AccessDenied:
                    return GettextHelper.Catalog.GetString("Access denied");

                default:
                    // Any status without a case above gives an empty message rather than throwing.
                    return string.Empty;
            }
        }

        public BluetoothLEException(GattCommunicationStatus status)
            : base(_GetMessage(status))
        {
            Debug.Assert(status != GattCommunicationStatus.Success);
        }

        public BluetoothLEException()
            : base(GettextHelper.Catalog.GetString("Unexpected error"))
        {
        }
    }
}
