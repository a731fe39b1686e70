/*
 * Exception for the Bluetooth LE adapter's own failures. It carries a code next to a localized
 * message, so callers can branch on the code, as WriteAndRead does to turn a missing reply into a
 * timeout.
 */
using System;
using System.Text;


namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST
{
    public class BluetoothLEException : Exception
    {
        #region Public types

        public enum BluetoothLEErrorCode
        {
            DeviceUnreachable = 0,
            ServiceUnavailable = 1,
            WriteCharacteristicNotFound = 2,
            NotifyCharacteristicNotFound = 3,
            MissingNotificationAfterWrite = 4
        }

        #endregion

        public BluetoothLEErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// The message is fixed by the code; the constructor takes no added detail or inner
        /// exception.
        /// </summary>
        public BluetoothLEException(BluetoothLEErrorCode errorCode)
            : base(_GetMessage(errorCode))
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Messages go through the gettext catalog, so the text depends on the active translation.
        /// </summary>
        private static String _GetMessage(BluetoothLEErrorCode errorCode)
        {
            switch (errorCode)
            {
                case BluetoothLEErrorCode.DeviceUnreachable:
                    return GettextHelper.Catalog.GetString("Device unreachable");

                case BluetoothLEErrorCode.ServiceUnavailable:
                    return GettextHelper.Catalog.GetString("Service unavailable");

                case BluetoothLEErrorCode.WriteCharacteristicNotFound:
                    return GettextHelper.Catalog.GetString("Write Characteristic not found");

                case BluetoothLEErrorCode.NotifyCharacteristicNotFound:
                    return GettextHelper.Catalog.GetString("Notify Characteristic not found");

                case BluetoothLEErrorCode.MissingNotificationAfterWrite:
                    return GettextHelper.Catalog.GetString("Missing Notification after Write");

                // A value outside the enum, such as a cast integer, gives an empty message.
                default:
                    return String.Empty;
            }
        }


    }
}
