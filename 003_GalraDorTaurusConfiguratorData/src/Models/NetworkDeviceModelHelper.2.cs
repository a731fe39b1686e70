/*
 * Builds network device models for a system, either new from a subtype or rebuilt from raw table
 * rows. CreateDevice makes new devices: it picks a concrete model by the identifier's operational
 * subtype and seeds it with the system's ID and network channels. CreateInstance rebuilds stored
 * rows: it reads type and subtype from the index row and the device number from the details row,
 * builds a bare model through _CreateInstance, and loads both rows into it. The two firmware
 * readers decode version bytes directly from an index row.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public static class NetworkDeviceModelHelper
    {
        /// <summary>
        /// Maps the operational subtype to its concrete model and passes each one the system's
        /// SystemID, 0 as the second constructor argument, and the frequency band. A subtype not
        /// listed yields an UnknownNetworkDeviceModel, which also keeps the identifier. The
        /// identifier must describe a network device and system must not be null; the asserts check
        /// both only in debug builds.
        /// </summary>
        public static NetworkDeviceModel CreateDevice(SystemModel system, DeviceIdentifier identifier, FrequencyBand frequencyBand, OEMVariant oemVariant)
        {
            System.Diagnostics.Debug.Assert(system != null);
            System.Diagnostics.Debug.Assert(identifier.GetDeviceType() == DeviceType.NetworkDevice);

            // The cast reads the operational subtype as a network-device subtype, so it only makes
            // sense after the device type check above.
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)identifier.GetDeviceSubtype_Operational();
            NetworkDeviceModel device;
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    device = new ConventionalExpanderModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.Expander:
                    device = new ExpanderModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    device = new EvmeriaExpanderModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    var vt = new VegaTranslatorModel(system.SystemID, 0, frequencyBand);
                    device = vt;
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    device = new EvmeriaTranslatorLiteModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    device = new EvmeriaTranslatorModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    device = new VegaEvacuationHubModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    device = new EvmeriaEvacuationHubModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    device = new VegaEvacuationExpanderModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    device = new EvmeriaEvacuationExpanderModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    device = new ZenneNoModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.BasicCoordinator:
                    device = new BasicCoordinatorModel(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    device = new VegaTranslatorMark2Model(system.SystemID, 0, frequencyBand);
                    break;

                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                    device = new ExpanderMark2Model(system.SystemID, 0, frequencyBand);
                    break;

                default:
                    device = new UnknownNetworkDeviceModel((int)system.SystemCode, 0, identifier, frequencyBand);
                    break;
            }

            // The new device's current channels A and B start equal to the system's primary
            // network channels.
            device.CurrentNetworkChannelA = system.NetworkChannelA;
            device.CurrentNetworkChannelB = system.NetworkChannelB;

            return device;
        }

        /// <summary>
        /// Builds an empty model and leaves its contents to SetData in CreateInstance. Only the
        /// expander subtypes (Expander, EvmeriaExpander, both evacuation expanders and
        /// ExpanderMark2) receive the device number, and the other constructors take nothing. Any
        /// subtype not listed falls through to UnknownNetworkDeviceModel.
        /// </summary>
        private static NetworkDeviceModel _CreateInstance(DeviceIdentifier identifier, byte number = 0)
        {
            System.Diagnostics.Debug.Assert(identifier.GetDeviceType() == DeviceType.NetworkDevice);

            DeviceSubtype_NetworkDevice deviceSubtype = (DeviceSubtype_NetworkDevice)identifier.GetDeviceSubtype_Operational();
            switch (deviceSubtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    return new ConventionalExpanderModel();

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    return new VegaTranslatorModel();

                case DeviceSubtype_NetworkDevice.Expander:
                    return new ExpanderModel(number);

                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    return new EvmeriaExpanderModel(number);

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    return new EvmeriaTranslatorLiteModel();

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    return new EvmeriaTranslatorModel();

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    return new VegaEvacuationHubModel();

                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    return new EvmeriaEvacuationHubModel();

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    return new VegaEvacuationExpanderModel(number);

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    return new EvmeriaEvacuationExpanderModel(number);

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return new ZenneNoModel();

                case DeviceSubtype_NetworkDevice.BasicCoordinator:
                    return new BasicCoordinatorModel();

                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    return new VegaTranslatorMark2Model();

                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                    return new ExpanderMark2Model(number);
            }

            return new UnknownNetworkDeviceModel();
        }

        /// <summary>
        /// Rebuilds a device from one index row and one details row. Byte 0 of the index row is the
        /// device type and byte 1 the subtype, which DeviceIdentifierHelper combines with 0. Byte 0
        /// of the details row is the device number. An empty device type returns null, so callers
        /// must handle null. rowIndex is not read here.
        /// </summary>
        public static NetworkDeviceModel CreateInstance(ushort rowIndex, byte[] indexRowData, byte[] detailsRowData)
        {
            System.Diagnostics.Debug.Assert(indexRowData != null);
            System.Diagnostics.Debug.Assert(detailsRowData != null);

            // Get information about device type
            DeviceType deviceType = (DeviceType)indexRowData[0];
            if (deviceType.IsEmpty())
                return null;

            DeviceIdentifier identifier = DeviceIdentifierHelper.GetIdentifier(deviceType, indexRowData[1], 0);

            // The device number is in the device details
            byte number = detailsRowData[0];

            // Create object
            var device = _CreateInstance(identifier, number);
            if (device != null)
            {
                // Hands both raw rows to the model, which fills itself from them. The number given
                // to the constructor above came from the same details row.
                device.SetData(indexRowData, detailsRowData);
            }

            return device;
        }

        /// <summary>
        /// Reads the application MCU version from index bytes 2, 3 and 4 as major, minor and build;
        /// for example, bytes 1, 4, 2 give 1.4.2. The details row is accepted but not read, and the
        /// index row needs at least five bytes.
        /// </summary>
        public static Version GetAppMCUFirmwareVersion(byte[] indexRowData, byte[] detailsRowData = null)
        {
            System.Diagnostics.Debug.Assert(indexRowData != null);

            return new Version(indexRowData[2], indexRowData[3], indexRowData[4]);
        }

        /// <summary>
        /// Uses the same layout three bytes further on: bytes 5, 6 and 7 give major, minor and
        /// build, so the index row needs at least eight bytes.
        /// </summary>
        public static Version GetNetMCUFirmwareVersion(byte[] indexRowData, byte[] detailsRowData = null)
        {
            System.Diagnostics.Debug.Assert(indexRowData != null);

            return new Version(indexRowData[5], indexRowData[6], indexRowData[7]);
        }
    }
}
