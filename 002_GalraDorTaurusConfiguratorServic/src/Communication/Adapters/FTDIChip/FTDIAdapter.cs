/*
 * Drives one FTDI D2XX USB serial chip in one of two modes, and turns driver status codes into
 * translated ChannelException errors. The constructor picks the mode: network devices get a 2000
 * ms read budget and newline-ended ASCII answers. Dongles get 40000 ms and length-framed binary
 * answers whose start byte carries a two-bit packet id. Open must run before Write or Read, and
 * each exchange is a Write followed by a Read, because Write sets the start byte that Read waits
 * for. The discovery service also uses the static helpers to build AdapterInfo records from device
 * list entries.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GettextHelper;
using System;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip
{
    internal static class FTD2XXHelper
    {
        #region FTDI Helper Methods

        /// <summary>
        /// Maps each driver status to a user-readable message through the GetText catalog; a status
        /// missing from the switch yields an empty string.
        /// </summary>
        internal static string ToStatusString(this FTD2XX_NET.FTDI.FT_STATUS ftStatus)
        {
            switch (ftStatus)
            {
                case FTD2XX_NET.FTDI.FT_STATUS.FT_OK:
                    return Catalog.GetString("OK");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_HANDLE:
                    return Catalog.GetString("Invalid handle");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_FOUND:
                    return Catalog.GetString("Device not found");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED:
                    return Catalog.GetString("Device not opened");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_IO_ERROR:
                    return Catalog.GetString("I/O error");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_INSUFFICIENT_RESOURCES:
                    return Catalog.GetString("Insufficient resources");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_PARAMETER:
                    return Catalog.GetString("Invalid parameter");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_BAUD_RATE:
                    return Catalog.GetString("Invalid baud rate");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_ERASE:
                    return Catalog.GetString("Device not opened for erase");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_DEVICE_NOT_OPENED_FOR_WRITE:
                    return Catalog.GetString("Device not opened for write");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_FAILED_TO_WRITE_DEVICE:
                    return Catalog.GetString("Failed to write device");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_READ_FAILED:
                    return Catalog.GetString("EEPROM read failed");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_WRITE_FAILED:
                    return Catalog.GetString("EEPROM write failed");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_ERASE_FAILED:
                    return Catalog.GetString("EEPROM erase failed");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_NOT_PRESENT:
                    return Catalog.GetString("EEPROM not present");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_EEPROM_NOT_PROGRAMMED:
                    return Catalog.GetString("EEPROM not programmed");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_INVALID_ARGS:
                    return Catalog.GetString("Invalid args");
                case FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR:
                    return Catalog.GetString("Other error");
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns any status other than FT_OK into a Generic ChannelException carrying the
        /// translated text, so a sequence of driver calls chained with it stops at the first
        /// failure.
        /// </summary>
        internal static void EnsureSuccess(this FTD2XX_NET.FTDI.FT_STATUS ftStatus)
        {
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                var message = ToStatusString(ftStatus);
                throw new ChannelException(message, ChannelExceptionType.Generic);
            }
        }

        #endregion
    }

    public class FTDIAdapter : Adapter
    {
        #region Data Members

        /// <summary>
        /// Serial settings applied by Open: 115200 baud, 8 data bits, and the library's zero values
        /// for one stop bit, no parity and no flow control.
        /// </summary>
        const uint BAUD_RATE = 115200;
        const byte DATA_BITS = 8;
        const byte STOP_BITS = 0;
        const byte PARITY = 0;
        const ushort FLOW_CONTROL = 0;
        const byte XON = 0;
        const byte XOFF = 0;

        //we can not increase this unconditionally because
        //search "bool present" will otherwise take ages
        //as we have to wait this long for each not present connectivity unit
        const uint READ_TIMEOUT_NORMAL = 2000;
        /// <summary>
        /// Raw serial number from the device list; Open locates the chip by it.
        /// </summary>
        private readonly string _serialNumber;
        /// <summary>
        /// Chosen once in the constructor. It serves both as the driver read timeout and as the
        /// millisecond budget of the polling loops in the read methods.
        /// </summary>
        private readonly uint _readTimeout;

        /// <summary>
        /// Read budget used in dongle mode instead of READ_TIMEOUT_NORMAL.
        /// </summary>
        const uint READ_TIMEOUT_EXTENDED = 40000;

        const uint WRITE_TIMEOUT = 0;

        /// <summary>
        /// Driver handle; Dispose sets it to null.
        /// </summary>
        FTD2XX_NET.FTDI _ftdi;
        bool _connectedToDongle;
        /// <summary>
        /// Two-bit packet id for dongle frames, cycling 0 to 3; starting at 3 makes the first Write
        /// send id 0.
        /// </summary>
        int _pktId;
        /// <summary>
        /// Start byte an answer must begin with. For network devices it is always plain '&lt;'. In
        /// dongle mode it stays 0 until the first Write, then holds '&lt;' with the current packet
        /// id in the top two bits.
        /// </summary>
        byte _answerSOF;

        DebugUtilities _dbgUtils;
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the settings and creates the driver object; the device stays closed until
        /// Open.
        /// </summary>
        internal FTDIAdapter(string serialNumber, bool connectedToDongle)
        {
            Debug.Assert(serialNumber != null);

            _serialNumber = serialNumber;
            _readTimeout = connectedToDongle ? READ_TIMEOUT_EXTENDED : READ_TIMEOUT_NORMAL;

            _ftdi = new FTD2XX_NET.FTDI();
            _connectedToDongle = connectedToDongle;
            if (connectedToDongle)
            {
                _pktId = 3;
            }
            else
            {
                _answerSOF = (byte)'<';
            }

            _dbgUtils = new DebugUtilities("FTDIAdapter"+(connectedToDongle?" dongle":""));
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Builds an AdapterInfo when UsbSerialNumber.FromString accepts the entry's serial number,
        /// otherwise returns null so the caller skips the entry. The raw serial becomes the Moniker
        /// that channel services later pass to the adapter constructor.
        /// </summary>
        internal static AdapterInfo TryGetAdapterInfo(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE deviceInfo)
        {
            AdapterInfo adapterInfo = null;
            Debug.Assert(deviceInfo != null);

            var usbSerialNumber = UsbSerialNumber.FromString(deviceInfo.SerialNumber);

            if (usbSerialNumber != null)
            {
                adapterInfo = new AdapterInfo()
                {
                    AdapterType = AdapterType.UsbInterface,
                    Moniker = deviceInfo.SerialNumber,
                    Description = deviceInfo.Description,
                    DeviceIdentifier = usbSerialNumber.DeviceIdentifier,
                    UniqueID = UniqueIDHelper.ToString (usbSerialNumber.UniqueID) 
                };
            }
            return adapterInfo;
         }

             //Get Device Information for devices that are not a TaurusDevice 
        internal static AdapterInfo TryGetUnknownAdapterInfo(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE deviceInfo)
        {
            AdapterInfo adapterInfo = null;
            Debug.Assert(deviceInfo != null);

            //Get the serial number as USBSerialNumber 
            var usbSerialNumber = UsbSerialNumber.FromUnknownString(deviceInfo.SerialNumber);

            //If we successfully retrieve the USB serial number set up the adapterInfo
            if (usbSerialNumber != null)
            {
                // Produces the same record shape as TryGetAdapterInfo, so channel services can
                // filter both lists by DeviceIdentifier in the same way.
                adapterInfo = new AdapterInfo()
                {
                    AdapterType = AdapterType.UsbInterface,
                    Moniker = deviceInfo.SerialNumber,
                    Description = deviceInfo.Description,
                    DeviceIdentifier = usbSerialNumber.DeviceIdentifier,
                    UniqueID = UniqueIDHelper.ToString(usbSerialNumber.UniqueID)
                };
            }
            return adapterInfo;
        }
        #endregion

        #region Protected Functions

        /// <summary>
        /// Only a call with disposing true closes the driver and drops the handle; disposedValue
        /// turns repeated calls into no-ops.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).

                    if (_ftdi != null)
                    {
                        if (_ftdi.IsOpen)
                        {
                            _ftdi.Close().EnsureSuccess();
                        }

                        _ftdi = null;
                    }
                }


                disposedValue = true;
            }

           
        }

        #endregion

        #region Properties

        /// <summary>
        /// Valid only before Dispose, which clears _ftdi.
        /// </summary>
        public override bool IsOpen
        {
            get { return _ftdi.IsOpen; }
        }

        #endregion

        #region Public Functions

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Every step's status is checked, so the first setting that fails throws and the later
        /// ones are not applied. The timeouts set here are the ones _uartACKReceived restores after
        /// its short read.
        /// </summary>
        public override void Open()
        {
            //open adapter port by port number
            _ftdi.OpenBySerialNumber(_serialNumber).EnsureSuccess();

            _ftdi.SetBaudRate(BAUD_RATE).EnsureSuccess();
            _ftdi.SetDataCharacteristics(DATA_BITS, STOP_BITS, PARITY).EnsureSuccess();
            _ftdi.SetFlowControl(FLOW_CONTROL, XON, XOFF).EnsureSuccess();
            _ftdi.SetTimeouts(_readTimeout, WRITE_TIMEOUT).EnsureSuccess();
        }

        public override void Close()
        {
            if (_ftdi.IsOpen)
            {
                _ftdi.Close().EnsureSuccess();
            }
        }

        //always called from a separate thread 
        public override void Write(byte[] packet)
        {
            // Network devices get one plain write. In dongle mode each pass tags packet[0] with a
            // fresh id, which changes the caller's array in place. For Data commands the pass
            // waits for answer bytes and may resend, up to 10 attempts in all. Write returns
            // normally even when no answer arrived.
            Debug.Assert(packet != null);
            uint seqRetries = 0;
            bool gotAnswer = false;
            do
            {
                uint numBytesWritten = 0;
                if (_connectedToDongle)
                {
                    // The id advances before every attempt: 3 becomes 0, then 1, 2, 3 and 0 again.
                    // For example, id 2 gives a first byte of 0x80 | '>' and makes Read expect
                    // answers that start with 0x80 | '<'.
                    _pktId++;
                    if (_pktId ==4) _pktId = 0;
                    packet[0] = (byte)(_pktId<<6 | '>');
                    _answerSOF = (byte)(_pktId<<6 | '<');
                    _dbgUtils.PrintPacket("Write", packet);
                }

                // Clearing the receive buffer before sending drops bytes left from earlier
                // exchanges, so the wait below counts only bytes that arrive after this write.
                _ftdi.Purge(FTD2XX_NET.FTDI.FT_PURGE.FT_PURGE_RX);
                _ftdi.Write(packet, packet.Length, ref numBytesWritten).EnsureSuccess();

                //only RTU that requires an answer needs to wait till something is available, ASCII worked always in 1st attempt 
                if (!_connectedToDongle) break;

                //only data command with sendmode != oneway has to wait for a guaranteed answer, all others will be dropped by WLegacyUsbUART if one comes
                if (packet[2] != (byte)CommandCode.Data) break;

                // Counts attempts; with the loop condition, a Data packet is sent at most 10
                // times, each time with a new id.
                seqRetries++;
                if (seqRetries > 1) _dbgUtils.PrintInfo("write attempt "+seqRetries.ToString());

                uint seqWait = 25;
                //if an answer is necessary we wait for it with a timeout of 150-250ms (10-25 has been observed on various systems with varying load so far) from transmission of the packet to get the UartAnswer
                //it is classified as a guaranteed answer but happens so rarely that we still keep a sequencial backoff retry even over the default 250ms to have a chance to possibly work anyway
                uint bytesToRead = 0;
                _ftdi.GetRxBytesAvailable(ref bytesToRead).EnsureSuccess();
                // Polls every 10 ms until four bytes, the size of an acknowledgement frame, are
                // buffered or 25 polls have passed, about 250 ms.
                while (bytesToRead<4 && seqWait !=0)
                {
                    Thread.Sleep(10);
                    _ftdi.GetRxBytesAvailable(ref bytesToRead).EnsureSuccess();
                    seqWait = seqWait - 1;
                }
                // The leftover count gives the wait time: for example, seqWait 22 means three
                // polls, reported as 30 ms.
                if (bytesToRead>=4)
                {
                    gotAnswer = true;
                    _dbgUtils.PrintInfo("Data available in "+((25-seqWait)*10).ToString()+" ms");
                }

               

            } while (!gotAnswer && seqRetries<10);
        }


        /// <summary>
        /// Reads exactly four bytes with a 250 ms driver timeout and reports whether they form an
        /// acknowledgement for the current packet id. It then restores the normal read timeout.
        /// </summary>
        private bool _uartACKReceived()
        {
            bool received = false;

            _ftdi.SetTimeouts(250, 0).EnsureSuccess();
            var answer = new byte[4];
            uint numBytesRead = 0;
            _ftdi.Read(answer, 4, ref numBytesRead).EnsureSuccess();
            if (numBytesRead==4 && _packetIsUartACK(answer))
            {
                received = true;
            }

            _dbgUtils.PrintInfo("numBytesRead=" + numBytesRead.ToString() + " data " + answer[0].ToString() + " " + answer[1].ToString()+ " " + answer[2].ToString()+ " " + answer[3].ToString());

            _ftdi.SetTimeouts(_readTimeout, 0).EnsureSuccess();

            return received;
        }

        
        /// <summary>
        /// An acknowledgement is four bytes: the current answer start byte, a length of 1, then two
        /// fixed bytes. Because the start byte carries the id, a frame tagged with another packet
        /// id does not match.
        /// </summary>
        private bool _packetIsUartACK(byte[] pkt)
        {
            if (pkt.Length == 4 && pkt[0] == _answerSOF && pkt[1]==1 && pkt[2]==0x0e && pkt[3]==0x33)
            {
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Network devices return text ending in '\n'; dongles return one length-framed packet.
        /// Both paths throw TimeoutException when their budget runs out.
        /// </summary>
        public override byte[] Read()
        {
            if (!_connectedToDongle) 
                return _Read_ASCII();
            else
                 return _Read_RTU();
        }

        /// <summary>
        /// Polls the receive queue and appends everything it reads until a chunk contains '\n'.
        /// Only idle polls count toward the timeout. With 2000 ms, 200 empty polls of 10 ms throw
        /// TimeoutException, while a steady trickle of bytes never does.
        /// </summary>
        private byte[] _Read_ASCII()
        {
            StringBuilder responsebuilder = new StringBuilder();

            uint numBytesAvailable = 0;
            uint numBytesRead = 0;
            bool endOfResponseIsReached = false;
            var loopTimeoutCounter = 0;

            do
            {
                _ftdi.GetRxBytesAvailable(ref numBytesAvailable).EnsureSuccess();
                //When there is data available, read it
                if (numBytesAvailable != 0)
                {
                    //Read out all available bytes
                    string readOut;
                    _ftdi.Read(out readOut, numBytesAvailable, ref numBytesRead).EnsureSuccess();

                    var endOfMessage = readOut.IndexOf('\n');
                    if (endOfMessage != -1)
                    {
                        // Text after the first newline in the same chunk is dropped. The newline
                        // itself is removed here and added back exactly once at the end.
                        readOut = readOut.Remove(endOfMessage);
                        endOfResponseIsReached = true;
                    }

                    responsebuilder.Append(readOut);

                }
                else
                {
                    //Wait if no data available
                    Thread.Sleep(10);
                    loopTimeoutCounter += 10;
                }

                if (loopTimeoutCounter >= _readTimeout)
                {
                    throw new TimeoutException();
                }
            } while (endOfResponseIsReached == false);

            var stringFromModule = responsebuilder.ToString() + '\n';

            // Returns the text as bytes in the system default code page, ending with a single
            // '\n'.
            return Encoding.Default.GetBytes(stringFromModule);
        }


        /// <summary>
        /// Scans incoming bytes for the expected start byte and skips everything before it,
        /// including answers tagged with an older packet id. It then collects bytes until the
        /// length field says the frame is complete. Acknowledgement frames are dropped and scanning
        /// starts over.
        /// </summary>
        private byte[] _Read_RTU()
        {
            uint numBytesAvailable = 0; //For USB adapter the buffer is cleared an so we need to wait for the whole returning message
            uint numBytesRead = 0;
            bool packetIsComplete = false;
            var loopTimeoutCounter = 0;
            var sofTimeoutCounter = 0;
            byte[] data = null;

            bool foundStart = false;

            var buffer = new List<byte>();

            int pktBytesCounter = 0;
            int pktCalcChecksum = 0;
            do
            {
                _ftdi.GetRxBytesAvailable(ref numBytesAvailable).EnsureSuccess();
                //When there is data available, read it
                if (numBytesAvailable != 0)
                {
                    //Read out all available bytes
                    data = new byte[numBytesAvailable];
                    _ftdi.Read(data, numBytesAvailable, ref numBytesRead).EnsureSuccess();

                    // Any bytes after a complete frame in the same chunk are discarded by the
                    // break below.
                    for (int i = 0; i < numBytesRead; ++i)
                    {
                        if (foundStart == false && data[i] == _answerSOF)
                        {
                            foundStart = true;
                        }
                        if (foundStart == true)
                        {
                            buffer.Add(data[i]);
                            if (pktBytesCounter == 0)
                            {
                                pktCalcChecksum = pktCalcChecksum ^ (byte)'<'; //we start parsing here so we fake the '<' at the beginning to the CRC
                            }
                            else
                            {
                                pktCalcChecksum = pktCalcChecksum ^ data[i];
                            }
                            pktBytesCounter++;
                        }
                        // The frame length is known only once the second byte is buffered.
                        if (pktBytesCounter < 2) continue;
                        // The frame length is buffer[1] + 3. For example, a second byte of 5 means
                        // the frame ends at its 8th byte; an acknowledgement has 1 there and so is
                        // 4 bytes long.
                        if (pktBytesCounter == (buffer[1] + 3)) // Two bytes Command + Length field is already in the buffer!
                        {
                            if (buffer.Count == 4 && _packetIsUartACK(buffer.ToArray()))
                            {
                                _dbgUtils.PrintInfo("Dropped UartACK message");
                                // Resetting all parse state lets the next matching start byte
                                // begin a new frame, so the real answer can follow the
                                // acknowledgement.
                                buffer.Clear();
                                pktBytesCounter = 0;
                                pktCalcChecksum = 0;
                                sofTimeoutCounter = 0;
                                foundStart = false;
                            }
                            else
                            {
                                packetIsComplete = true;
                                break;
                            }
                        }
                    }
                }
                // Sleeps on every pass, even after reading data, so both counters measure passes
                // of 10 ms rather than exact elapsed time.
                Thread.Sleep(10); //wait while bytes trickle in
                // Once a start byte has been seen, the frame must finish within 2000 ms of passes;
                // otherwise a single '=' byte is returned instead of throwing.
                if (foundStart)
                {
                    sofTimeoutCounter += 10;
                    if (sofTimeoutCounter > 2000)
                    {
                        _dbgUtils.PrintPacket("SOFTimeout",buffer.ToArray());
                        byte[] retdata = new byte[1];
                        retdata[0] = (byte)'=';
                        return retdata;
                    }
 
                }
                loopTimeoutCounter += 10;

                // Counts every pass: in dongle mode, 4000 passes (40000 ms) without a complete
                // frame throw TimeoutException.
                if (loopTimeoutCounter >= _readTimeout)
                {
                    throw new TimeoutException();
                }
            } while (packetIsComplete == false);
            var messageOut = buffer.ToArray();
            _dbgUtils.PrintPacket("packet Ok:", messageOut);
            // Clears the packet id bits so callers always receive a frame that starts with plain
            // '<', whatever id was used.
            messageOut[0] = (byte)'<';
            return messageOut;
            
        }

        /// <summary>
        /// Discards unsent and unread bytes in both driver buffers.
        /// </summary>
        public override void Flush()
        {
            _ftdi.Purge(
                                                  FTD2XX_NET.FTDI.FT_PURGE.FT_PURGE_TX |
                                                  FTD2XX_NET.FTDI.FT_PURGE.FT_PURGE_RX);
        }
        #endregion
    }
}
