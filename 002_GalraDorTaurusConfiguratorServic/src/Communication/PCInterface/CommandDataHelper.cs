/*
 * Builds the raw byte payloads sent over the PC interface: start-procedure frames, per-procedure
 * write data, table row reads and writes, dongle commands, event pushes, clock sync, sessions and
 * analysis modes. Each public method is stateless. It allocates a new zero-filled array, writes a
 * leading identifier or code byte and fixed-offset fields, and returns it, with unwritten bytes
 * left zero as padding. Multi-byte numbers come from BitConverter, so they are laid out in the
 * machine's byte order, which is little-endian on typical PCs. Range checks use Debug.Assert,
 * which runs only in debug builds, so release builds put out-of-range values straight into the
 * frame.
 */
#region Using Directives

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using System;
using System.Diagnostics;

#endregion

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
  public static class CommandDataHelper
  {
    #region Public methods

    /// <summary>
    /// Returns a 41-byte frame with only the first four bytes set and the other 37 left zero; the
    /// expander is asserted to be 1–16 and the device 1–32.
    /// </summary>
    public static byte[] CreateStartProcedure_Link(byte expanderAddress, byte deviceAddress, bool wakeUp)
    {
      Debug.Assert(expanderAddress > 0 && expanderAddress <= 16);
      Debug.Assert(deviceAddress > 0 && deviceAddress <= 32);

      byte[] procedureData = new byte[41];

      procedureData[0] = 0x06;                 // Procedure identifier (0x06 = Modify link Device, 0x07 = Remote modify link device)
      procedureData[1] = expanderAddress;      // Expander address
      procedureData[2] = deviceAddress;        // Device address
      // Convert.ToByte on a bool yields 1 for true and 0 for false.
      procedureData[3] = (byte)Convert.ToByte(wakeUp);      // If we have to wake up the device 
      
      return procedureData;
    }

    /// <summary>
    /// Uses the same four header bytes as CreateStartProcedure_Link, but with identifier 0x07 and
    /// an array of exactly four bytes with no zero padding.
    /// </summary>
    public static byte[] CreateStartProcedure_RemoteLink(byte expanderAddress, byte deviceAddress, bool wakeUp)
    {
      Debug.Assert(expanderAddress > 0 && expanderAddress <= 16);
      Debug.Assert(deviceAddress > 0 && deviceAddress <= 32);

      return new byte[] { 0x07,               // Procedure identifier (0x06 = Modify link Device, 0x07 = Remote modify link device)
                          expanderAddress,    // Expander Address
                          deviceAddress,      // Device address
                          (byte)Convert.ToByte(wakeUp) };    // If we have to wake up the device 
    }

    /// <summary>
    /// Always asks for the local-plus-slave discovery mode; only the channel index varies, and it
    /// is written without a range check.
    /// </summary>
    public static byte[] CreateStartProcedure_NetworkDiscovery(byte channelIndex)
    {
      byte[] procedureData = new byte[4];

      procedureData[0] = 0x04;                 // Procedure identifier (0x04 = Network Discovery)
      procedureData[1] = 0x01;                 // 0x00 = Start local expanders network discovery , 0x01 = Start expanders network discovery (local + slave)
      procedureData[2] = 0x00;                 // Channel (used only in protocol 0x04)
      procedureData[3] = channelIndex;         // Channel index (from 0 to 50, used byte protocol 0x05)

      return procedureData;
    }

    public static byte[] CreateStartProcedure_RemoteOperation(byte expanderAddress)
    {
      Debug.Assert(expanderAddress > 0 && expanderAddress <= 16);

      byte[] procedureData = new byte[2];

      procedureData[0] = 0x05;            // Procedure identifier (0x05 = Remote Operation)
      procedureData[1] = expanderAddress; // Remote Expander Address

      return procedureData;
    }

    /// <summary>
    /// Packs a fixed 21-byte frame: five header bytes, the 15 specific parameters at offsets 5–19,
    /// and the virtual address in the last byte.
    /// </summary>
    public static byte[] CreateStartProcedure_UpdateChildDevice(byte expanderAddress, byte deviceAddress, byte linkFaultTimeout, byte ledConfiguration, byte[] specificParameters, ushort virtualAddress)
    {
      Debug.Assert(expanderAddress > 0 && expanderAddress <= 16);
      Debug.Assert(deviceAddress > 0 && deviceAddress <= 32);
      Debug.Assert(specificParameters != null && specificParameters.Length == 15);
      Debug.Assert(virtualAddress <= byte.MaxValue);

      byte[] procedureData = new byte[21];

      procedureData[0] = 0x01;                        // Procedure identifier (0x01 = Update Device due to LSQ Test)
      procedureData[1] = expanderAddress;             // Expander Address
      procedureData[2] = deviceAddress;               // Device Address
      procedureData[3] = linkFaultTimeout;            // Link Fault Timeout
      procedureData[4] = ledConfiguration;            // LED Configuration
      Array.Copy(specificParameters, 0, procedureData, 5, specificParameters.Length); // Specific Parameters
      // Convert.ToByte throws OverflowException for values above 255, so in release builds, where
      // the assert is gone, a larger virtual address fails here rather than being truncated.
      procedureData[20] = Convert.ToByte(virtualAddress);  // Compatibility Virtual Address

      return procedureData;
    }


    /// <summary>
    /// Two bytes: identifier 0x09, then 1 or 0 for the force flag.
    /// </summary>
    public static byte[] CreateStartProcedure_UpdateSlaveTranslator(bool forceProgramming)
    {
      byte[] procedureData = new byte[2];
      procedureData[0] = 0x09;                //Procedure identifier
      procedureData[1] = Convert.ToByte(forceProgramming); //Force programming

      return procedureData;
    }

    public static byte[] CreateStartProcedure_ReadSlaveTranslator()
    {
      byte[] procedureData = new byte[1];
      procedureData[0] = 0x0A;                //Procedure identifier

      return procedureData;
    }

    /// <summary>
    /// Four bytes: the device address (1–32), 0, the register code, then a zero value byte; the
    /// write variant differs only by a 1 in the second byte and the caller's value in the last.
    /// </summary>
    public static byte[] CreateWriteProcedureData_Link_ReadDeviceRegister(byte address, ChildDeviceDictionaryRegister register)
    {
      Debug.Assert(address > 0 && address <= 32);

      return new byte[] { address, 0, (byte)register, 0 };
    }

    public static byte[] CreateWriteProcedureData_Link_WriteDeviceRegister(byte address, ChildDeviceDictionaryRegister register, byte value)
    {
      Debug.Assert(address > 0 && address <= 32);

      return new byte[] { address, 1, (byte)register, value };
    }

    /// <summary>
    /// Padded to 34 bytes, the same size as the routing-table write, though only the subprocedure
    /// code and the expander address are filled in.
    /// </summary>
    public static byte[] CreateWriteProcedureData_NetworkDiscovery_ReadAuditData(byte address)
    {
      Debug.Assert(address > 0 && address <= 16);

      byte[] procedureData = new byte[34];

      procedureData[0] = 0x00;        // Subprocedure identifier
      procedureData[1] = address;     // Expander address

      return procedureData;
    }

    /// <summary>
    /// The layout is subprocedure 0x01, the expander address, then the 32-byte routing table at
    /// offsets 2–33, which fills the 34 bytes exactly.
    /// </summary>
    public static byte[] CreateWriteProcedureData_NetworkDiscovery_WriteRoutingTable(byte address, byte[] routingTable)
    {
      Debug.Assert(address > 0 && address <= 16);
      Debug.Assert(routingTable != null && routingTable.Length == 32);

      byte[] procedureData = new byte[34];

      procedureData[0] = 0x01;        // Subprocedure identifier (1 - Set child devices info of specified expander)
      procedureData[1] = address;     // Expander address
      Array.Copy(routingTable, 0, procedureData, 2, routingTable.Length); // Set of 32 Child Device Dictionary Entries

      return procedureData;
    }


    /// <summary>
    /// Every remote-operation payload from here through WriteStoreTableRow is a fixed 68-byte block
    /// whose first byte is a subcommand from 0x01 to 0x0A; the size fits the largest case, a
    /// four-byte header plus 64 data bytes.
    /// </summary>
    public static byte[] CreateWriteProcedureData_RemoteOperation_BeginProgramming()
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x01;

      return procedureData;
    }

    public static byte[] CreateWriteProcedureData_RemoteOperation_EndProgramming()
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x02;

      return procedureData;
    }

    public static byte[] CreateWriteProcedureData_RemoteOperation_LoadTable(TableID tableID)
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x03;
      procedureData[1] = (byte)tableID;

      return procedureData;
    }

    public static byte[] CreateWriteProcedureData_RemoteOperation_StoreTable()
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x04;

      return procedureData;
    }

    public static byte[] CreateWriteProcedureData_RemoteOperation_UndoTable()
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x05;

      return procedureData;
    }

    public static byte[] CreateWriteProcedureData_RemoteOperation_ClearTempTable()
    {
      byte[] procedureData = new byte[68];

      procedureData[0] = 0x06;

      return procedureData;
    }

    /// <summary>
    /// The row index goes to offsets 1–2; for row 300 (0x012C) on a little-endian machine these are
    /// 0x2C then 0x01.
    /// </summary>
    public static byte[] CreateWriteProcedureData_RemoteOperation_ReadTempTableRow(UInt16 rowIndex)
    {
      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] procedureData = new byte[68];

      procedureData[0] = 0x07;

      Array.Copy(rowIndexBytes, 0, procedureData, 1, 2);

      return procedureData;
    }

    /// <summary>
    /// The header is subcommand 0x08 and the two row-index bytes, so up to 64 data bytes land at
    /// offsets 3–66; shorter data leaves the tail zero.
    /// </summary>
    public static byte[] CreateWriteProcedureData_RemoteOperation_WriteTempTableRow(UInt16 rowIndex, byte[] data)
    {
      Debug.Assert(data != null);
      Debug.Assert(data.Length <= 64);

      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] procedureData = new byte[68];

      procedureData[0] = 0x08;

      Array.Copy(rowIndexBytes, 0, procedureData, 1, 2);

      Array.Copy(data, 0, procedureData, 3, data.Length);

      return procedureData;
    }

    /// <summary>
    /// Unlike the temp-table read, this carries a table ID at offset 1, which pushes the row index
    /// to offsets 2–3.
    /// </summary>
    public static byte[] CreateWriteProcedureData_RemoteOperation_ReadTableRow(TableID tableID, UInt16 rowIndex)
    {
      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] procedureData = new byte[68];

      procedureData[0] = 0x09;
      procedureData[1] = (byte)tableID;

      Array.Copy(rowIndexBytes, 0, procedureData, 2, 2);

      return procedureData;
    }

    /// <summary>
    /// Data starts at offset 4, after the subcommand, table ID and row index; 64 data bytes end
    /// exactly at offset 67, the last byte of the block.
    /// </summary>
    public static byte[] CreateWriteProcedureData_RemoteOperation_WriteStoreTableRow(TableID tableID, UInt16 rowIndex, byte[] data)
    {
      Debug.Assert(data != null);
      Debug.Assert(data.Length <= 64);

      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] procedureData = new byte[68];

      procedureData[0] = 0x0A;
      procedureData[1] = (byte)tableID;

      Array.Copy(rowIndexBytes, 0, procedureData, 2, 2);

      Array.Copy(data, 0, procedureData, 4, data.Length);

      return procedureData;
    }

    /// <summary>
    /// A single byte holding the table ID, with no check that the table is defined.
    /// </summary>
    public static byte[] CreateClearTable(TableID tableID)
    {
      return new byte[] { (byte)tableID };
    }

    /// <summary>
    /// The frame is 3 bytes plus the table's row length: the table ID, two row-index bytes, then
    /// the row, so a 10-byte row yields 13 bytes. TableHelper supplies the defined tables,
    /// capacities and row lengths that the asserts check against.
    /// </summary>
    public static byte[] CreateWriteTableRow(TableID tableID, ushort rowIndex, byte[] rowData)
    {
      Debug.Assert(TableHelper.IsDefined(tableID));
      Debug.Assert(rowIndex < TableHelper.GetCapacity(tableID));
      Debug.Assert(rowData != null && rowData.Length == TableHelper.GetRowLength(tableID));

      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] data = new byte[3 + rowData.Length];
      data[0] = (byte)tableID;
      Array.Copy(rowIndexBytes, 0, data, 1, 2);
      Array.Copy(rowData, 0, data, 3, rowData.Length);

      return data;
    }

    /// <summary>
    /// Uses the same three-byte header as CreateWriteTableRow, without the row data.
    /// </summary>
    public static byte[] CreateReadTableRow(TableID tableID, ushort rowIndex)
    {
      Debug.Assert(TableHelper.IsDefined(tableID));
      Debug.Assert(rowIndex < TableHelper.GetCapacity(tableID));

      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] data = new byte[3];
      data[0] = (byte)tableID;
      Array.Copy(rowIndexBytes, 0, data, 1, 2);

      return data;
    }

    /// <summary>
    /// Prefixes the dongle command code to the parameters; null parameters give a one-byte array,
    /// and an empty array gives the same single byte.
    /// </summary>
    private static byte[] CreateDongleTaurusFieldCommand(DongleTaurusFieldCommand command, byte[] parameters = null)
    {
      byte[] commandData;
      if (parameters != null)
      {
        commandData = new byte[parameters.Length + 1];
        commandData[0] = (byte)command;
        Array.Copy(parameters, 0, commandData, 1, parameters.Length);
      }
      else
      {
        commandData = new byte[] { (byte)command };
      }

      return commandData;
    }

    public static byte[] CreateDongleTaurusFieldCommand_Connect(byte[] endpointSettings)
    {
      Debug.Assert(endpointSettings != null);

      return CreateDongleTaurusFieldCommand(DongleTaurusFieldCommand.NetworkDeviceConnect, endpointSettings);
    }

    public static byte[] CreateDongleTaurusFieldCommand_Disconnect()
    {
      return CreateDongleTaurusFieldCommand(DongleTaurusFieldCommand.NetworkDeviceDisconnect, null);
    }

    /// <summary>
    /// Wraps a command code in a length-prefixed forward frame, then prefixes the ForwardCommand
    /// dongle code. With three parameter bytes the inner frame is {4, code, p0, p1, p2}, and the
    /// result is six bytes with the dongle code first.
    /// </summary>
    public static byte[] CreateDongleTaurusFieldCommand_ForwardCommand(CommandCode commandCode, byte[] parameters = null)
    {
      byte[] forwardCommandData;
      if (parameters != null)
      {
        forwardCommandData = new byte[parameters.Length + 2];
        // The length byte counts the command code plus the parameters; the cast wraps silently for
        // parameters longer than 254 bytes.
        forwardCommandData[0] = (byte)(parameters.Length + 1);
        forwardCommandData[1] = (byte)commandCode;
        Array.Copy(parameters, 0, forwardCommandData, 2, parameters.Length);
      }
      else
      {
        // Null parameters produce length 1 followed by just the code, the same bytes an empty
        // array would produce.
        forwardCommandData = new byte[]
        {
          0x01,
          (byte)commandCode
        };
      }

      return CreateDongleTaurusFieldCommand(DongleTaurusFieldCommand.ForwardCommand, forwardCommandData);
    }

    /// <summary>
    /// Uses the same three-byte layout as CreateReadTableRow, but is checked against
    /// VirtualTableHelper's tables and capacities.
    /// </summary>
    public static byte[] CreateReadVirtualTableRow(VirtualTableID tableID, ushort rowIndex)
    {
      Debug.Assert(VirtualTableHelper.IsDefined(tableID));
      Debug.Assert(rowIndex < VirtualTableHelper.GetCapacity(tableID));

      byte[] rowIndexBytes = BitConverter.GetBytes(rowIndex);

      byte[] messageData = new byte[3];
      messageData[0] = (byte)tableID;
      Array.Copy(rowIndexBytes, 0, messageData, 1, 2);

      return messageData;
    }

    /// <summary>
    /// The payload is just the two bytes of the event index in machine byte order.
    /// </summary>
    public static byte[] CreateReadEvent(UInt16 eventIndex)
    {
      byte[] eventReadCode = BitConverter.GetBytes(eventIndex);

      return eventReadCode;
    }

    /// <summary>
    /// Serializes an event into a fixed 16-byte record: type, subtype, two optional-data bytes,
    /// expander, device, two virtual-address bytes, device type and device subtype, then six
    /// timestamp bytes.
    /// </summary>
    public static byte[] CreatePushEvent(Event newEvent)
    {
      byte[] eventPush = new byte[16];

      // 00h: Event type
      if (newEvent.Restored)
      {
        // A restored event is marked by setting the top bit of the type byte, so a restored type
        // 0x12 is sent as 0x92; this leaves seven bits for the type itself.
        eventPush[0] = (byte)((byte)newEvent.EventType | 0x80);

      }
      else
      {
        eventPush[0] = (byte)newEvent.EventType;
      }

      eventPush[1] = newEvent.EventSubtype;

      // Only the first two bytes from BitConverter are sent for OptionalData and for
      // VirtualAddress, whatever their declared width; on a little-endian machine these are the
      // low-order bytes.
      byte[] optionalData = BitConverter.GetBytes(newEvent.OptionalData);
      eventPush[2] = optionalData[0];
      eventPush[3] = optionalData[1];

      eventPush[4] = newEvent.ExpanderNumber;
      eventPush[5] = newEvent.DeviceNumber;

      byte[] vAddress = BitConverter.GetBytes(newEvent.VirtualAddress);
      eventPush[6] = vAddress[0];
      eventPush[7] = vAddress[1];
      eventPush[8] = (byte)newEvent.DeviceType;
      eventPush[9] = newEvent.DeviceSubtype;
      // The timestamp bytes follow the same order CreateSynchronizeRTC produces: day, month, year
      // since 2000, hour, minute, second.
      eventPush[10] = (byte)newEvent.Timestamp.Day;
      eventPush[11] = (byte)newEvent.Timestamp.Month;
      // The year is stored as its offset from 2000; the byte cast wraps for years outside
      // 2000–2255.
      eventPush[12] = (byte)(newEvent.Timestamp.Year - 2000);
      eventPush[13] = (byte)newEvent.Timestamp.Hour;
      eventPush[14] = (byte)newEvent.Timestamp.Minute;
      eventPush[15] = (byte)newEvent.Timestamp.Second;

      return eventPush;
    }

    /// <summary>
    /// Creates a byte array with each field of the actual timestamp of the configurator
    /// </summary>
    /// <param name="localtime">True=Local Time Or False=UTC</param>
    /// <returns>Byte Array</returns>
    public static byte[] CreateSynchronizeRTC(bool localtime = true)
    {
      // Local time is read first and then overwritten with UTC when localtime is false.
      DateTime date = DateTime.Now;

      if (!localtime)
      {
        date = DateTime.UtcNow;
      }
      // Six bytes, in the same order as the timestamp part of CreatePushEvent; the year is an
      // offset from 2000.
      byte[] synchroDate = new byte[] { (byte)date.Day,
                                        (byte)date.Month,
                                        (byte)(date.Year - 2000),
                                        (byte)date.Hour,
                                        (byte)date.Minute,
                                        (byte)date.Second
                                      };

      return synchroDate;
    }

    /// <summary>
    /// Five bytes: the test ID, then up to four parameter bytes; shorter parameter arrays leave the
    /// remaining bytes zero.
    /// </summary>
    public static byte[] CreateEnterTestingState(NetworkDeviceTestID testID, byte[] testParameters)
    {
      byte[] messageData = new byte[5];

      Debug.Assert(testParameters != null && testParameters.Length <= 4);

      messageData[0] = (byte)testID;
      // In release builds, where the assert is compiled out, this check stops null parameters from
      // throwing; the test ID is then sent with four zero bytes.
      if (testParameters != null)
      {
        Array.Copy(testParameters, 0, messageData, 1, testParameters.Length);
      }

      return messageData;
    }

    /// <summary>
    /// Creates a byte array with the session passwords
    /// </summary>
    /// <param name="passwordView">Password level 1 (viwer)</param>
    /// <param name="passwordEdit">Password level 2 (edit)</param>
    /// <returns>Byte Array</returns>
    public static byte[] CreateOpenSession(UInt16 passwordView, UInt16 passwordEdit)
    {
      // The result is four bytes: the view password, then the edit password, each two bytes in
      // machine byte order.
      byte[] passwordViewBytesArray = BitConverter.GetBytes(passwordView);
      byte[] passwordEditBytesArray = BitConverter.GetBytes(passwordEdit);

      byte[] sessionOpenBytesArray = new byte[4];

      Array.Copy(passwordViewBytesArray, 0, sessionOpenBytesArray, 0, 2);
      Array.Copy(passwordEditBytesArray, 0, sessionOpenBytesArray, 2, 2);

      return sessionOpenBytesArray;
    }

    /// <summary>
    /// Creates a byte array with the device fields 
    /// </summary>
    /// <param name="expanderNumber">Expander Number</param>
    /// <param name="deviceNumber">Device Number</param>
    /// <param name="command">Command</param>
    /// <param name="cmdOrAddress">CMD Address</param>
    /// <param name="paramOrValue">CMD Param or Value</param>
    /// <returns>Byte Array</returns>
    public static byte[] CreateSendoToOneChild(byte expanderNumber, byte deviceNumber, byte command,
                                                                 byte cmdOrAddress, byte paramOrValue)
    {
      // The five arguments are copied in order, with no range checks.
      byte[] commandData = new byte[5];

      commandData[0] = expanderNumber;
      commandData[1] = deviceNumber;
      commandData[2] = command;
      commandData[3] = cmdOrAddress;
      commandData[4] = paramOrValue;

      return commandData;
    }

    /// <summary>
    /// Creates a byte array containing the following fields: analysis mode and parameter
    /// </summary>
    /// <param name="analysisMode">Analysis mode</param>
    /// <param name="parameter">Analysis parameter</param>
    /// <returns>Byte Array</returns>
    public static byte[] CreateEnterAnalysisMode(AnalysisMode analysisMode, byte parameter)
    {
      // The analysis mode is widened to 32 bits and sent as four bytes, followed by the one-byte
      // parameter, for five bytes in all.
      byte[] analysisModeArray = BitConverter.GetBytes((UInt32)analysisMode);
      byte[] enterAnalysisModeBytesArray = new byte[5];

      Array.Copy(analysisModeArray, 0, enterAnalysisModeBytesArray, 0, 4);
      enterAnalysisModeBytesArray[4] = parameter;

      return enterAnalysisModeBytesArray;
    }
    /// <summary>
    /// Creates a byte array containing the analysis mode
    /// </summary>
    /// <param name="analysisMode">Analysis mode</param>
    /// <returns>Byte Array</returns>
    public static byte[] CreateExitAnalysisMode(AnalysisMode analysisMode)
    {
      // Sends the same four mode bytes as CreateEnterAnalysisMode, without the parameter byte.
      byte[] analysisModeArray = BitConverter.GetBytes((UInt32)analysisMode);
      byte[] exitAnalysisModeBytesArray = new byte[4];

      Array.Copy(analysisModeArray, 0, exitAnalysisModeBytesArray, 0, 4);
      return exitAnalysisModeBytesArray;
    }
    #endregion
  }
}
