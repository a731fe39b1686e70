/*
 * Turns status codes returned by the FTD2XX driver into text and exceptions, so each driver call
 * can be checked in one expression. ToStatusString maps a status to a message from the gettext
 * catalog, and EnsureSuccess uses that message to throw a ChannelException for any status other
 * than FT_OK. The adapter and discovery classes in this namespace wrap their driver calls in
 * EnsureSuccess, so a failed open, configure, read or write surfaces as a ChannelException rather
 * than as a status value the caller must check.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip
{
    using GalraDor.TaurusConfigurator.Services.Communication.Channels;

    /// <summary>
    /// Provides helper methods for FTD2XX devices.
    /// </summary>
    internal static class FTD2XXHelper
    {
        /// <summary>
        /// Converts an instance of FTD2XX_STATUS to a readable string.
        /// </summary>
        /// <param name="ftStatus">The status.</param>
        /// <returns>Returns readable text.</returns>
        internal static string ToStatusString(this FTD2XX_NET.FTDI.FT_STATUS ftStatus)
        {
            // Each listed status passes its English text to the gettext catalog as the lookup key,
            // so the returned message follows the catalog in use rather than being a fixed string.
            switch (ftStatus)
            {
                case FTD2XX_NET.FTDI.FT_STATUS.FT_OK:
                    {
                        // FT_OK still has text so the method can describe any status, even though
                        // EnsureSuccess never asks it for this one.
                        return GettextHelper.Catalog.GetString("OK");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_HANDLE:
                    {
                        return GettextHelper.Catalog.GetString("Invalid handle");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_FOUND:
                    {
                        return GettextHelper.Catalog.GetString("Device not found");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED:
                    {
                        return GettextHelper.Catalog.GetString("Device not opened");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_IO_ERROR:
                    {
                        return GettextHelper.Catalog.GetString("I/O error");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_INSUFFICIENT_RESOURCES:
                    {
                        return GettextHelper.Catalog.GetString("Insufficient resources");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_PARAMETER:
                    {
                        return GettextHelper.Catalog.GetString("Invalid parameter");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_BAUD_RATE:
                    {
                        return GettextHelper.Catalog.GetString("Invalid baud rate");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_ERASE:
                    {
                        return GettextHelper.Catalog.GetString("Device not opened for erase");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_WRITE:
                    {
                        return GettextHelper.Catalog.GetString("Device not opened for write");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_FAILED_TO_WRITE_DEVICE:
                    {
                        return GettextHelper.Catalog.GetString("Failed to write device");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_READ_FAILED:
                    {
                        return GettextHelper.Catalog.GetString("EEPROM read failed");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_WRITE_FAILED:
                    {
                        return GettextHelper.Catalog.GetString("EEPROM write failed");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_ERASE_FAILED:
                    {
                        return GettextHelper.Catalog.GetString("EEPROM erase failed");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_NOT_PRESENT:
                    {
                        return GettextHelper.Catalog.GetString("EEPROM not present");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_NOT_PROGRAMMED:
                    {
                        return GettextHelper.Catalog.GetString("EEPROM not programmed");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_ARGS:
                    {
                        return GettextHelper.Catalog.GetString("Invalid args");
                    }

                case FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR:
                    {
                        return GettextHelper.Catalog.GetString("Other error");
                    }

                // A status value without a case here, for example one added by a newer driver,
                // yields an empty string instead of throwing, so EnsureSuccess then raises an
                // exception whose message is empty.
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Throws an exception if the specified status does not indicate success.
        /// </summary>
        /// <param name="ftStatus">The status.</param>
        /// <exception cref="ChannelException"></exception>
        internal static void EnsureSuccess(this FTD2XX_NET.FTDI.FT_STATUS ftStatus)
        {
            // Success is only the exact value FT_OK; every other value counts as failure,
            // including ones the switch above has no text for.
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                var msg = ToStatusString(ftStatus);

                // The exception type is always Generic, so the specific driver status survives
                // only as message text. Callers cannot tell a missing device from an I/O error by
                // exception type, only by reading the message.
                throw new ChannelException(msg, ChannelExceptionType.Generic);
            }
        }
    }
}
