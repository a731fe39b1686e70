/*
 * Decodes an identification answer into device identity, firmware versions, production lots,
 * frequency band and redundancy details, or fills the same properties from an existing network
 * device model. The answer parser branches first on the device type byte. For network devices it
 * then branches on the frame length, because redundant devices carry a second unique ID, firmware
 * pair and production lot. Fields that a device kind does not report are set to null or zero.
 * Properties are set only inside the two constructors, so an instance does not change after
 * construction.
 */
#region Using Directives

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.NetworkDevices;
using System;
using System.Diagnostics;

#endregion Using Directives

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
  public class IdentificationData
  {
    #region Constants, Enumerations

    /// <summary>
    /// The accepted answer lengths are 28 bytes for a network device without redundancy, 26 for a
    /// dongle and 38 for a redundant network device.
    /// </summary>
    private const int NETWORK_DEVICE_DATA_LENGTH = 28;
    private const int SYSTEM_DEVICE_DATA_LENGTH = 26;
    private const int REDUNDANT_NETWORK_DEVICE_DATA_LENGTH = 38;

    #endregion Constants, Enumerations

    #region Public Properties

    public DeviceIdentifier Identifier { get; private set; }

    public byte Number { get; private set; }

    public UInt64 UniqueID { get; private set; }

    public UInt64 OtherUniqueID { get; private set; }

    public Version AppMCUFirmwareVersion { get; private set; }

    public Version OtherAppMCUFirmwareVersion { get; private set; }

    public Version DevFirmwareVersion { get; private set; }

    public Version OtherDevFirmwareVersion { get; private set; }

    public Version DongleFirmwareVersion { get; private set; }

    public Version TaurusProtocolVersion { get; private set; }

    public Version PCIProtocolVersion { get; private set; }

    public ProductionLot ProductionLot { get; private set; }

    public ProductionLot OtherProductionLot { get; private set; }

    public FrequencyBand FrequencyBand { get; private set; }

    public byte CustomerCode { get; private set; }

    public byte RedundancyConfiguration { get; private set; }

    public RedundancyStatusFlags RedundancyStatus { get; private set; }

    #endregion Public Properties

    #region Constructors

    internal IdentificationData(byte[] answerData)
    {
      Debug.Assert(answerData != null);
      Debug.Assert(answerData.Length == NETWORK_DEVICE_DATA_LENGTH ||
                   answerData.Length == SYSTEM_DEVICE_DATA_LENGTH ||
                   answerData.Length == REDUNDANT_NETWORK_DEVICE_DATA_LENGTH);

      // Byte 0 is the device type, byte 1 is passed to DeviceIdentifierHelper together with it,
      // and byte 2 is the device number.
      DeviceType type = (DeviceType)answerData[0];

      this.Identifier = DeviceIdentifierHelper.GetIdentifier(type, answerData[1], 0);
      this.Number = answerData[2];

      int index2;
      int index3;

      // Network devices are recognised by the raw type byte, while the dongle check below uses the
      // derived identifier; any other device throws ArgumentException.
      if (type == DeviceType.NetworkDevice)
      {
        // Both network layouts keep the application MCU and device firmware versions at bytes
        // 15–20.
        this.AppMCUFirmwareVersion = new Version(answerData[15], answerData[16], answerData[17]);
        this.DevFirmwareVersion = new Version(answerData[18], answerData[19], answerData[20]);

        if (answerData.Length == REDUNDANT_NETWORK_DEVICE_DATA_LENGTH)
        {
          // The redundant layout has two 5-byte unique IDs at bytes 3–7 and 8–12, and the second
          // firmware pair at 21–26. The protocol version follows at 27–29, then two production
          // lots at 30–33, frequency band at 34, customer code at 35, and redundancy configuration
          // and status at 36–37.
          this.UniqueID = UniqueIDHelper.FromByteArray5(answerData, 3);
          this.OtherUniqueID = UniqueIDHelper.FromByteArray5(answerData, 8);
          this.OtherAppMCUFirmwareVersion = new Version(answerData[21], answerData[22], answerData[23]);
          this.OtherDevFirmwareVersion = new Version(answerData[24], answerData[25], answerData[26]);
          this.PCIProtocolVersion = new Version(answerData[27], answerData[28], answerData[29]);
          this.ProductionLot = new ProductionLot(answerData[30], answerData[31]);
          this.OtherProductionLot = new ProductionLot(answerData[32], answerData[33]);
          index2 = 34;
          index3 = 35;
          this.RedundancyConfiguration = answerData[36];
          this.RedundancyStatus = (RedundancyStatusFlags)answerData[37];
        }
        else
        {
          // The non-redundant layout has one unique ID read from byte 3 by
          // UniqueIDHelper.FromByteArray12, protocol version at 21–23 and lot at 24–25. Frequency
          // band is at 26 and customer code at 27, the last byte of a 28-byte answer.
          this.UniqueID = UniqueIDHelper.FromByteArray12(answerData, 3);
          this.OtherUniqueID = 0;
          this.OtherAppMCUFirmwareVersion = null;
          this.OtherDevFirmwareVersion = null;
          this.PCIProtocolVersion = new Version(answerData[21], answerData[22], answerData[23]);
          this.ProductionLot = new ProductionLot(answerData[24], answerData[25]);
          this.OtherProductionLot = null;
          index2 = SYSTEM_DEVICE_DATA_LENGTH;
          index3 = 27;
          this.RedundancyConfiguration = 0;
          this.RedundancyStatus = (RedundancyStatusFlags)0;
        }

        this.DongleFirmwareVersion = null;
        this.TaurusProtocolVersion = null;
      }
      else if (this.Identifier == DeviceIdentifier.Dongle)
      {
        // The dongle layout also reads its unique ID from byte 3 and puts dongle firmware, Taurus
        // protocol and PCI protocol versions at 15–23. Frequency band is at 24 and customer code
        // at 25, ending a 26-byte answer.
        this.UniqueID = UniqueIDHelper.FromByteArray12(answerData, 3);
        this.OtherUniqueID = 0;
        this.AppMCUFirmwareVersion = null;
        this.DevFirmwareVersion = null;
        this.DongleFirmwareVersion = new Version(answerData[15], answerData[16], answerData[17]);
        this.TaurusProtocolVersion = new Version(answerData[18], answerData[19], answerData[20]);
        this.PCIProtocolVersion = new Version(answerData[21], answerData[22], answerData[23]);
        this.OtherAppMCUFirmwareVersion = null;
        this.OtherDevFirmwareVersion = null;
        this.ProductionLot = null;
        this.OtherProductionLot = null;
        index2 = 24;
        index3 = 25;
        this.RedundancyConfiguration = 0;
        this.RedundancyStatus = (RedundancyStatusFlags)0;
      }
      else
      {
        throw new ArgumentException("Invalid device identifier");
      }

      // Every branch that does not throw sets index2 and index3, so these two reads come after the
      // branch.
      this.FrequencyBand = (FrequencyBand)answerData[index2];
      this.CustomerCode = answerData[index3];
    }

    /// <summary>
    /// Builds identification from a network device model instead of an answer; protocol versions
    /// are null, and frequency band and customer code are zero, since the model supplies none of
    /// them.
    /// </summary>
    internal IdentificationData(NetworkDeviceModel model)
    {
      Debug.Assert(model != null);

      this.Identifier = model.Identifier;
      this.Number = model.ExpanderNumber.Value;
      this.UniqueID = model.UniqueID;
      this.AppMCUFirmwareVersion = model.AppMCUFirmwareVersion;
      this.DevFirmwareVersion = model.DevFirmwareVersion;
      this.DongleFirmwareVersion = null;
      this.TaurusProtocolVersion = null;
      this.PCIProtocolVersion = null;
      this.ProductionLot = model.ProductionLot;
      this.FrequencyBand = 0;
      this.CustomerCode = 0;

      // Both branches set the same placeholders, empty versions and a zero production lot, where
      // the answer parser uses null; they differ only in whether OtherUniqueID is copied from the
      // model or left zero.
      if (model.IsRedundancySupported)
      {
        this.OtherUniqueID = model.OtherUniqueID;
        this.OtherAppMCUFirmwareVersion = new Version();
        this.OtherDevFirmwareVersion = new Version();
        this.OtherProductionLot = new ProductionLot(0, 0);
        this.RedundancyConfiguration = 0;
        this.RedundancyStatus = (RedundancyStatusFlags)0;
      }
      else
      {
        this.OtherUniqueID = 0;
        this.OtherAppMCUFirmwareVersion = new Version();
        this.OtherDevFirmwareVersion = new Version();
        this.OtherProductionLot = new ProductionLot(0, 0);
        this.RedundancyConfiguration = 0;
        this.RedundancyStatus = (RedundancyStatusFlags)0;
      }
    }

    #endregion Constructors
  }
}
