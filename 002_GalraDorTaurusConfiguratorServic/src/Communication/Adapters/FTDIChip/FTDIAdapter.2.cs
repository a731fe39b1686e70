namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using GalraDor.TaurusConfigurator.Data.DataTypes;
    using GalraDor.TaurusConfigurator.Services.Communication.Adapters;

    /// <summary>
    /// Communication adapter for FTDI Chip.
    /// </summary>
    public class FTDIAdapter : Adapter
    {
        /// <summary>The serial port baud rate</summary>
        private const uint BAUD_RATE = 115200;

        /// <summary>Serial port data bits</summary>
        private const byte DATA_BITS = 8;

        /// <summary>Serial port stop bits</summary>
        private const byte STOP_BITS = 0;

        /// <summary>Serial port parity</summary>
        private const byte PARITY = 0;

        /// <summary>
        /// Flow control and the XON/XOFF characters are all zero, so no handshaking is set on the
        /// line.
        /// </summary>
        private const ushort FLOW_CONTROL = 0;
        private const byte XON = 0;
        private const byte XOFF = 0;

        /// <summary>Serial port read timeout</summary>
        private const uint READ_TIMEOUT_NORMAL = 2000;

        /// <summary>Serial port read timeout for dongle</summary>
        private const uint READ_TIMEOUT_EXTENDED = 40000;

        /// <summary>Serial port write timeout</summary>
        private const uint WRITE_TIMEOUT = 0;

        private readonly string _serialNumber;
        private readonly uint _readTimeout;

        private FTD2XX_NET.FTDI _ftdi;
        private bool        _connectedToDongle;
        private int         _pktId;
        private byte        _answerSOF;
        private DebugUtilities _dbgUtils;

        /// <summary>
        /// Initializes a new instance of the <see cref="FTDIAdapter"/> class.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="connectedToDongle">set tot true when connected to dongle</param>
        internal FTDIAdapter(string serialNumber, bool connectedToDongle)
        {
            Debug.Assert(serialNumber != null);

            _serialNumber = serialNumber;
            // The dongle relays packets over radio, so it gets the 40000 ms read timeout instead
            // of 2000 ms.
            _readTimeout = connectedToDongle ? READ_TIMEOUT_EXTENDED : READ_TIMEOUT_NORMAL;
            _ftdi = new FTD2XX_NET.FTDI();
            _connectedToDongle = connectedToDongle;
            if (connectedToDongle)
            {
                // Write increments before use and wraps 4 to 0, so the first packet sent through
                // the dongle carries id 0.
                _pktId = 3;     // start with 3
            }
            else
            {
                // Direct links answer with a fixed start byte; for the dongle _answerSOF is set on
                // every write from the current packet id.
                _answerSOF = 0x3c;
            }

            string dbgUtils_options = connectedToDongle ? " dongle" : null;
            _dbgUtils = new DebugUtilities("FTDIAdapter", dbgUtils_options);
        }

        /// <summary>
        /// Tries the get adapter info.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        /// <returns>Returns an instance of type AdapterInfo, or null if not found.</returns>
        internal static AdapterInfo TryGetAdapterInfo(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE deviceInfo)
        {
            AdapterInfo ainfo = null;
            // Assert only; in release builds a null node fails on the SerialNumber access instead.
            Debug.Assert(deviceInfo != null);

            // A serial number that UsbSerialNumber cannot parse gives null, and the device is
            // skipped.
            var snr = UsbSerialNumber.FromString(deviceInfo.SerialNumber);
            if (snr != null)
            {                
                ainfo = new AdapterInfo 
                { 
                    AdapterType = AdapterType.Usb_FTDI, 
                    Moniker = deviceInfo.SerialNumber, 
                    Description = deviceInfo.Description,
                    DeviceIdentifier = snr.DeviceIdentifier,
                    UniqueID = UniqueIDHelper.ToString(snr.UniqueID)                    
                };
            }
                
            return ainfo;
        }

        /// <summary>
        /// Tries the get unknown device adapter info.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        /// <returns>Returns an instance of type AdapterInfo, or null if not found.</returns>
        internal static AdapterInfo TryGetUnknownAdapterInfo(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE deviceInfo)
        {
            AdapterInfo ainfo = null;
            Debug.Assert(deviceInfo != null);

            // Same as TryGetAdapterInfo but parses with FromUnknownString; FirmwareVersion keeps
            // its default "0.0.0".
            var snr = UsbSerialNumber.FromUnknownString(deviceInfo.SerialNumber);
            if (snr != null)
            {
                ainfo = new AdapterInfo
                {
                    AdapterType = AdapterType.Usb_FTDI,
                    Moniker = deviceInfo.SerialNumber,
                    Description = deviceInfo.Description,
                    DeviceIdentifier = snr.DeviceIdentifier,
                    UniqueID = UniqueIDHelper.ToString(snr.UniqueID)
                };
            }

            return ainfo;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        public override bool IsOpen
        {
            get
            {
                return _ftdi.IsOpen;
            }
        }

        /// <summary>
        /// Opens the port.
        /// </summary>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        public override void Open()
        {
            // Each step throws on failure, and later steps are skipped; a port that opened but
            // failed configuration stays open until Close or Dispose.
            FTD2XXHelper.EnsureSuccess(_ftdi.OpenBySerialNumber(_serialNumber));
            FTD2XXHelper.EnsureSuccess(_ftdi.SetBaudRate(BAUD_RATE));
            FTD2XXHelper.EnsureSuccess(_ftdi.SetDataCharacteristics(DATA_BITS, STOP_BITS, PARITY));
            FTD2XXHelper.EnsureSuccess(_ftdi.SetFlowControl(FLOW_CONTROL, XON, XOFF));
            FTD2XXHelper.EnsureSuccess(_ftdi.SetTimeouts(_readTimeout, WRITE_TIMEOUT));
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public override void Close()
        {
            if (_ftdi.IsOpen)
            {
                FTD2XXHelper.EnsureSuccess(_ftdi.Close());
            }
        }

        /// <summary>
        /// Writes the specified packet.
        /// </summary>
        /// <param name="packet">The packet.</param>
        /// <exception cref="System.InvalidOperationException"></exception>
        public override void Write(byte[] packet)
        {
            Debug.Assert(packet != null);
            uint writeAttempt = 0;
            bool bCompleted = false;
            do
            {
                uint numBytesWritten = 0;

                if (_connectedToDongle)
                {
                    // Packet id cycles 0..3 and is placed in the top two bits of the first byte.
                    // Example: id 2 gives 0xBE sent and 0xBC expected in the answer.
                    _pktId++;
                    if (_pktId == 4) _pktId = 0;            // in dongle 0..3
                    packet[0] = (byte)((_pktId << 6) | 0x3e);
                    _answerSOF = (byte)((_pktId << 6) | 0x3c);
                    _dbgUtils.PrintPacket("Write", packet);
                }
                // Input is purged before each send so stale bytes are not taken as the answer.
                _ftdi.Purge(1);     //clear input
                FTD2XXHelper.EnsureSuccess(_ftdi.Write(packet, packet.Length, ref numBytesWritten));

                // Direct links send once; retrying applies only to the dongle.
                if (!_connectedToDongle) return;


                // recognize UartACK command
                if (packet[2] == 0x13)
                {
                    // Command 0x13 in the third byte is resent until at least 4 reply bytes
                    // arrive. Polling runs 25 times at 10 ms (about 250 ms), with at most 10
                    // attempts.
                    writeAttempt++;
                    if (writeAttempt > 1) _dbgUtils.PrintInfo("write attempt " + writeAttempt.ToString());

                    // wait for response to this command
                    uint data_avail_retry = 25;
                    uint numBytes = 0;
                    FTD2XXHelper.EnsureSuccess(_ftdi.GetRxBytesAvailable(ref numBytes));
                    while (numBytes < 4 && data_avail_retry != 0)
                    {
                        Thread.Sleep(10);
                        FTD2XXHelper.EnsureSuccess(_ftdi.GetRxBytesAvailable(ref numBytes));
                        data_avail_retry--;
                    }

                    // A counter still above zero means 4 bytes arrived before the polls ran out.
                    // Example: 22 left gives (25 - 22) * 10 = 30 ms.
                    if (data_avail_retry != 0)
                    {
                        bCompleted = true;
                        _dbgUtils.PrintInfo("Data available in " + ((25 - data_avail_retry) * 10).ToString() + " ms");
                    }

                    // After the tenth attempt the loop stops even with no reply, and no exception
                    // is raised.
                    bCompleted = bCompleted || (writeAttempt >= 10);        // stop WHILE after too many attempts
                }
                else bCompleted = true;             // stop WHILE when sending anything else as UartACK

            } while (!bCompleted);
        }

        /// <summary>
        /// Reads a single 4-byte reply with a 250 ms timeout (2000 / 8), then restores the normal
        /// timeout.
        /// </summary>
        private bool _uartACKReceived()
        {
            bool recognized = false;

            // do a shorter read-timeout
            FTD2XXHelper.EnsureSuccess(_ftdi.SetTimeouts(READ_TIMEOUT_NORMAL / 8, WRITE_TIMEOUT));
            byte[] b2 = new byte[4];
            uint numBytesRead = 0;
            // Read from UART
            FTD2XXHelper.EnsureSuccess(_ftdi.Read(b2, 4, ref numBytesRead));
            // Verify that we received the correct number of bytes
            if ((numBytesRead == 4) && _packetIsUartACK(b2))
            {
                recognized = true;
            }
            _dbgUtils.PrintInfo("numBytesRead=" + numBytesRead.ToString() + " data " + b2[0].ToString() + " " + b2[1].ToString() + " " + b2[2].ToString() + " " + b2[3].ToString());

            // reset to normal read-timeout
            FTD2XXHelper.EnsureSuccess(_ftdi.SetTimeouts(_readTimeout, WRITE_TIMEOUT));
            return recognized;
        }

        private bool _packetIsUartACK(byte[] pkt)
        {
            // An acknowledgement is exactly 4 bytes: the expected start byte, then 0x01, 0x0E,
            // 0x33.
            if ((pkt.Length == 4) && (pkt[0] == _answerSOF) && (pkt[1] == 0x01) && (pkt[2] == 0x0e) && (pkt[3] == 0x33))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the next packet.
        /// </summary>
        /// <exception cref="System.TimeoutException">Timed out.</exception>
        public override byte[] Read()
        {
            // Direct links answer in newline-terminated text; the dongle answers in framed binary.
            if (!_connectedToDongle) return _Read_ASCII();
            return _Read_RTU();
        }

        private byte[] _Read_ASCII()
        {
            var builder = new System.Text.StringBuilder();

            uint numBytes = 0;
            uint numBytesRead = 0;
            var  endOfPacketFound = false;

            // Only idle polls add to elapsed time, so a device that keeps sending without a
            // newline never times out.
            int elapsedMs = 0;            

            // Verify that there is data avail to read, or wait for timeout
            do
            {
                // Block until data is available
                FTD2XXHelper.EnsureSuccess(_ftdi.GetRxBytesAvailable(ref numBytes));

                if (numBytes != 0)
                {
                    string s;

                    // Read all available bytes from FTDI
                    FTD2XXHelper.EnsureSuccess(_ftdi.Read(out s, numBytes, ref numBytesRead));

                    // Look for optional end of packet character
                    var endOfPacketToken = s.IndexOf('\n');

                    // Text after the first '\n' in a chunk is dropped.
                    if (endOfPacketToken != -1)
                    {
                        // '\n' found
                        s = s.Remove(endOfPacketToken);
                        endOfPacketFound = true;
                    }

                    // Append the new characters to what we already have
                    builder.Append(s);
                }
                
                else
                {
                    // No bytes available - sleep to prevent CPU hogging
                    // Polling seems more efficient than spawning another thread
                    Thread.Sleep(10);
                    elapsedMs += 10;
                }

                // Check timeout, and throw if exceeded
                if (elapsedMs >= _readTimeout)
                {
                    throw new TimeoutException();
                }

            } while (!endOfPacketFound);

            // The newline removed during parsing is put back, so callers always get a
            // '\n'-terminated reply.
            var resultString = builder.ToString() + "\n";
            return System.Text.Encoding.Default.GetBytes(resultString);
        }

        /// <summary>
        /// Frame layout: start byte, length-low, then data plus checksum, so a whole frame is
        /// length-low + 3 bytes. Bytes before the start byte are discarded.
        /// </summary>
        private byte[] _Read_RTU()
        {
            uint numBytes = 0;
            uint numBytesRead = 0;
            var endOfPacketFound = false;
            int elapsedMs = 0;
            int elapsedMsAfterBOP = 0;

            // when a BOP (beginning of packet eg '?') is found, process packet also till EOP (end of packet)
            bool packetControl = false;     // set to true when detecting SOF

            System.Collections.Generic.List<byte> trackBytes = new System.Collections.Generic.List<byte>();
            int bytesCounterMinusSOF = 0;           // increment for each byte - first is -1
            int checksum = 0;

            // Verify that there is data avail to read, or wait for timeout
            do
            {
                // Block until data is available
                FTD2XXHelper.EnsureSuccess(_ftdi.GetRxBytesAvailable(ref numBytes));

                if (numBytes != 0)
                {
                    byte[] d = new byte[numBytes];

                    // Read all available bytes from FTDI
                    FTD2XXHelper.EnsureSuccess(_ftdi.Read(d, numBytes, ref numBytesRead));

                    for (int i = 0; i < numBytesRead; i++)
                    {
                        if (!packetControl)     // no SOF detected yet
                        {
                            if (d[i] == _answerSOF)
                            {
                                packetControl = true;            // SOF detected start controling packet
                            }
                        }

                        if (packetControl)      // inside a possible correct telegram
                        {
                            trackBytes.Add(d[i]);
                            // The start byte is folded into the checksum as 0x3c whatever its id
                            // bits, but the computed checksum is not compared against anything.
                            if (bytesCounterMinusSOF == 0)          // calculate checksum only over LENL, LENH and data DATA[n] bytes
                            {
                                checksum = checksum ^ 0x3c;
                            }
                            else
                            {
                                checksum = checksum ^ d[i];          // Compute CHECKSUM[LENH..DATA[N]]
                            }
                            bytesCounterMinusSOF++;
                        }

                        // Only the low length byte is used. Example: a length-low of 5 completes
                        // the frame at 8 bytes.
                        if (bytesCounterMinusSOF >= 2)      //length eg LENL available
                        {
                            // check if all bytes are received with checksum [LENL + LENH + DATA[..] + CHECKSUM]
                            if (bytesCounterMinusSOF == (trackBytes[1] + 3))        //LENL in 2nd byte
                            {
                                // Acknowledgements that arrive mixed with data are discarded, and
                                // the search resumes at the next start byte.
                                if ((trackBytes.Count == 4) && _packetIsUartACK(trackBytes.ToArray()))
                                {
                                    _dbgUtils.PrintInfo("Dropped UartACK message");
                                    trackBytes.Clear();
                                    bytesCounterMinusSOF = 0;
                                    checksum = 0;
                                    elapsedMsAfterBOP = 0;
                                    packetControl = false;                      // wait for another SOF
                                }
                                else
                                {
                                    endOfPacketFound = true;
                                    break;
                                }
                            }
                        }

                    } //end FOR detecting packet
                }

                // Sleep to prevent CPU hogging
                Thread.Sleep(10);
                // Once a start byte is seen, the rest of the frame must arrive within about 2000
                // ms; otherwise a single '=' byte is returned instead of an exception.
                if (packetControl)
                {
                    elapsedMsAfterBOP += 10;
                    if (elapsedMsAfterBOP > READ_TIMEOUT_NORMAL)
                    {
                        _dbgUtils.PrintPacket("SOFTimeout", trackBytes.ToArray());
                        //device dit not properly answer while a SOF is received
                        return new byte[] { 0x3d };  // '='
                    }

                }

                // Elapsed time grows by 10 ms per loop whether or not data came, so the overall
                // timeout also covers a slow trickle of bytes.
                elapsedMs += 10;
                // Check timeout, and throw if exceeded
                if (elapsedMs >= _readTimeout)
                {
                    throw new TimeoutException();
                }

            } while (!endOfPacketFound);

            byte[] respData = trackBytes.ToArray();
            _dbgUtils.PrintPacket("packet Ok:", respData);

            // The id bits are cleared so callers always see 0x3c as the start byte, as on a direct
            // link.
            respData[0] = 0x3c;     // appr host as SOF
            return respData;
        }

        /// <summary>
        /// Flushes the communication line.
        /// </summary>
        public override void Flush()
        {
            // Purge(3) clears both the receive and transmit buffers, where Write clears only input
            // with Purge(1).
            _ftdi.Purge(3);
        }

        /// <summary>
        /// Sends a packet to the target device and returns the received packet.
        /// </summary>
        /// <param name="packet">The packet.</param>
        /// <returns></returns>
        public override byte[] WriteAndRead(byte[] packet)
        {
            Write(packet);
            return Read();
        }

        #region IDisposable Members

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_ftdi != null)
                    {
                        if (_ftdi.IsOpen)
                        {
                            // Close failures throw from Dispose, and disposedValue then stays
                            // false, so a later Dispose tries again.
                            FTD2XXHelper.EnsureSuccess(_ftdi.Close());
                        }

                        _ftdi = null;
                    }
                }

                disposedValue = true;
            }
        }

        public override void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
