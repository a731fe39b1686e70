// Stand-in for FTDI's managed D2XX wrapper (FTD2XX_NET.dll, not served here): the members that the
// FTDI adapter and discovery service call. There is no ftd2xx driver and no USB chip here: the
// device list holds the devices that the device stand-in attaches by USB (none unless its setting
// names some), and opening by serial number fails with FT_DEVICE_NOT_FOUND for any other, as the
// driver answers when nothing is plugged in. Calls that need an open device answer
// FT_DEVICE_NOT_OPENED.
using System.Linq;
using DeviceStandIn;

namespace FTD2XX_NET;

public class FTDI
{
    public enum FT_STATUS
    {
        FT_OK,
        FT_INVALID_HANDLE,
        FT_DEVICE_NOT_FOUND,
        FT_DEVICE_NOT_OPENED,
        FT_IO_ERROR,
        FT_INSUFFICIENT_RESOURCES,
        FT_INVALID_PARAMETER,
        FT_INVALID_BAUD_RATE,
        FT_DEVICE_NOT_OPENED_FOR_ERASE,
        FT_DEVICE_NOT_OPENED_FOR_WRITE,
        FT_FAILED_TO_WRITE_DEVICE,
        FT_EEPROM_READ_FAILED,
        FT_EEPROM_WRITE_FAILED,
        FT_EEPROM_ERASE_FAILED,
        FT_EEPROM_NOT_PRESENT,
        FT_EEPROM_NOT_PROGRAMMED,
        FT_INVALID_ARGS,
        FT_OTHER_ERROR
    }

    /// <summary>
    /// The chip families that the discovery service accepts.
    /// </summary>
    public enum FT_DEVICE
    {
        FT_DEVICE_232R,
        FT_DEVICE_X_SERIES
    }

    public class FT_DEVICE_INFO_NODE
    {
        public FT_DEVICE Type;
        public string SerialNumber;
        public string Description;
    }

    private UsbLine _line;

    /// <summary>
    /// The devices attached to this machine, as the driver lists them.
    /// </summary>
    private static FT_DEVICE_INFO_NODE[] AttachedDevices()
    {
        return DeviceStandIn.AttachedDevices.UsbSerialNumbers()
            .Select(s => new FT_DEVICE_INFO_NODE { Type = FT_DEVICE.FT_DEVICE_X_SERIES, SerialNumber = s, Description = "Taurus device stand-in" })
            .ToArray();
    }

    public bool IsOpen => _line != null;

    public FT_STATUS GetNumberOfDevices(ref uint devcount)
    {
        devcount = (uint)AttachedDevices().Length;
        return FT_STATUS.FT_OK;
    }

    /// <summary>
    /// Fills the caller's list, which must hold at least as many entries as there are devices.
    /// </summary>
    public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
    {
        FT_DEVICE_INFO_NODE[] attached = AttachedDevices();
        if (devicelist.Length < attached.Length)
        {
            return FT_STATUS.FT_INVALID_PARAMETER;
        }

        attached.CopyTo(devicelist, 0);
        return FT_STATUS.FT_OK;
    }

    /// <summary>
    /// The driver opens only a device that it lists.
    /// </summary>
    public FT_STATUS OpenBySerialNumber(string serialnumber)
    {
        _line = DeviceStandIn.AttachedDevices.OpenUsb(serialnumber);
        return _line == null ? FT_STATUS.FT_DEVICE_NOT_FOUND : FT_STATUS.FT_OK;
    }

    public FT_STATUS Close()
    {
        FT_STATUS status = NotOpened();
        _line = null;
        return status;
    }

    public FT_STATUS SetBaudRate(uint BaudRate) => NotOpened();

    public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) => NotOpened();

    public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) => NotOpened();

    public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) => NotOpened();

    public FT_STATUS Purge(uint purgemask)
    {
        _line?.Purge(purgemask);
        return NotOpened();
    }

    public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
    {
        RxQueue = (uint)(_line?.BytesAvailable ?? 0);
        return NotOpened();
    }

    public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
    {
        _line?.Write(dataBuffer, numBytesToWrite);
        numBytesWritten = _line == null ? 0 : (uint)numBytesToWrite;
        return NotOpened();
    }

    public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
    {
        numBytesRead = (uint)(_line?.Read(dataBuffer, (int)numBytesToRead) ?? 0);
        return NotOpened();
    }

    public FT_STATUS Read(out string dataBuffer, uint numBytesToRead, ref uint numBytesRead)
    {
        var bytes = new byte[numBytesToRead];
        numBytesRead = (uint)(_line?.Read(bytes, (int)numBytesToRead) ?? 0);
        dataBuffer = System.Text.Encoding.ASCII.GetString(bytes, 0, (int)numBytesRead);
        return NotOpened();
    }

    /// <summary>
    /// Every call that needs an open device fails when none is.
    /// </summary>
    private FT_STATUS NotOpened() => _line == null ? FT_STATUS.FT_DEVICE_NOT_OPENED : FT_STATUS.FT_OK;
}
