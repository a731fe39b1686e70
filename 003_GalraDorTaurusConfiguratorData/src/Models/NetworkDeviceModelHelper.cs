/*
 * Builds, copies and decodes network device models, always choosing the concrete model class from
 * the operational subtype of a device identifier. CreateDevice makes a new device for a system and
 * copies the system's current network channels A and B onto it. CreateCopy clones an existing
 * device through its type's copy constructor. CreateInstance rebuilds a device from an index row
 * and a details row of device memory. The firmware version readers take their version numbers from
 * fixed byte positions in the index row.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public static class NetworkDeviceModelHelper
    {
        //--------------------------------------------------------------------------------------------------------------------------------------
        public static NetworkDeviceModel CreateDevice(SystemModel system, DeviceIdentifier identifier, FrequencyBand frequencyBand, OEMVariant oemVariant)
        {
            // The system must exist because its SystemID goes to the new device and its network
            // channels are copied onto it after construction.
            Debug.Assert(system != null);
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.NetworkDevice);

            // The subtype picks the model class; an identifier whose subtype is Unknown or has no
            // case below reaches the default branch and throws.
            var subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

            NetworkDeviceModel networkDevice;
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    // Every branch passes the system's SystemID, 0 as the second argument and the
                    // requested frequency band, so all new devices start from the same values.
                    networkDevice = new ConventionalExpanderModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.Expander:
                    networkDevice = new ExpanderModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    networkDevice = new EvmeriaExpanderModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    VegaTranslatorModel vegaTranslator = new VegaTranslatorModel(system.SystemID, 0, frequencyBand);
                    // Legacy behavior is switched off only when the band is ISM 915 MHz and the
                    // OEM variant is TauREX together; every other pairing keeps whatever value the
                    // VegaTranslatorModel constructor sets.
                    if (frequencyBand == FrequencyBand.ISM_915_MHz && oemVariant == OEMVariant.TauREX)
                    {
                        vegaTranslator.UseLegacyBehavior = false;
                    }
                    networkDevice = vegaTranslator;
                    break;
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    networkDevice = new EvmeriaTranslatorLiteModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    networkDevice = new EvmeriaTranslatorModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    networkDevice = new VegaEvacuationHubModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    networkDevice = new EvmeriaEvacuationHubModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    networkDevice = new VegaEvacuationExpanderModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    networkDevice = new EvmeriaEvacuationExpanderModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    networkDevice = new ZenneNoModel(system.SystemID, 0, frequencyBand);
                    break;
                case DeviceSubtype_NetworkDevice.Unknown:
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid network device identifier"));
            }

            // Channels are set after the switch so one assignment covers every subtype, and a new
            // device starts on the channels the system currently uses.
            networkDevice.CurrentNetworkChannelA = system.NetworkChannelA;
            networkDevice.CurrentNetworkChannelB = system.NetworkChannelB;

            return networkDevice;
        }
        /// <summary>
        /// Returns a new object of the same concrete type, built by that type's copy constructor.
        /// Unlike CreateDevice, it does not read channels from a system, so the copy holds whatever
        /// the copy constructor takes from the source.
        /// </summary>
        public static NetworkDeviceModel CreateCopy(NetworkDeviceModel source)
        {
            Debug.Assert(source != null);

            // The cast in each case depends on the source's runtime class matching the subtype
            // taken from its Identifier; if they differ, the cast throws InvalidCastException.
            var subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier);
            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    ConventionalExpanderModel conventionalExpander_source = (ConventionalExpanderModel)source;
                    return new ConventionalExpanderModel(conventionalExpander_source);
                case DeviceSubtype_NetworkDevice.Expander:
                    ExpanderModel expander_source = (ExpanderModel)source;
                    return new ExpanderModel(expander_source);
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    EvmeriaExpanderModel evmeriaExpander_source = (EvmeriaExpanderModel)source;
                    return new EvmeriaExpanderModel(evmeriaExpander_source);
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    VegaTranslatorModel vegaTranslator_source = (VegaTranslatorModel)source;
                    return new VegaTranslatorModel(vegaTranslator_source);
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    EvmeriaTranslatorLiteModel evmeriaTranslatorLite_source = (EvmeriaTranslatorLiteModel)source;
                    return new EvmeriaTranslatorLiteModel(evmeriaTranslatorLite_source);
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    EvmeriaTranslatorModel evmeriaTranslator_source = (EvmeriaTranslatorModel)source;
                    return new EvmeriaTranslatorModel(evmeriaTranslator_source);
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    VegaEvacuationHubModel vegaEvacuationHub_source = (VegaEvacuationHubModel)source;
                    return new VegaEvacuationHubModel(vegaEvacuationHub_source);
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    EvmeriaEvacuationHubModel evmeriaEvacuationHub_source = (EvmeriaEvacuationHubModel)source;
                    return new EvmeriaEvacuationHubModel(evmeriaEvacuationHub_source);
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    VegaEvacuationExpanderModel vegaEvacuationExpander_source = (VegaEvacuationExpanderModel)source;
                    return new VegaEvacuationExpanderModel(vegaEvacuationExpander_source);
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    EvmeriaEvacuationExpanderModel evmeriaEvacuationExpander_source = (EvmeriaEvacuationExpanderModel)source;
                    return new EvmeriaEvacuationExpanderModel(evmeriaEvacuationExpander_source);
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    ZenneNoModel zenneNo_source = (ZenneNoModel)source;
                    return new ZenneNoModel(zenneNo_source);
                case DeviceSubtype_NetworkDevice.Unknown:
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid network device identifier"));
            }
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        private static NetworkDeviceModel _CreateInstance(DeviceIdentifier identifier, byte number = 0)
        {
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.NetworkDevice);

            var subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
            switch (subtype)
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
                default:
                    return null;
            }
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public static NetworkDeviceModel CreateInstance(ushort rowIndex, byte[] indexRowData, byte[] detailsRowData)
        {
            Debug.Assert(indexRowData != null);
            Debug.Assert(detailsRowData != null);

            DeviceType deviceType = (DeviceType)indexRowData[0];
            // An empty type marks an unused row, so nothing further is read from either array.
            if (DeviceTypeHelper.IsEmpty(deviceType)) return null;

            DeviceIdentifier identifier = DeviceIdentifierHelper.GetIdentifier(deviceType, indexRowData[1]);
            byte number = detailsRowData[0];

            // The number is read before the type is known, but only expander kinds use it.
            NetworkDeviceModel result = _CreateInstance(identifier, number);
            // SetData fills the model from both raw rows and runs only when a model was created,
            // so a null result is returned unchanged.
            result?.SetData(indexRowData, detailsRowData);

            return result;
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public static Version GetAppMCUFirmwareVersion(byte[] indexRowData, byte[] detailsRowData = null)
        {
            Debug.Assert(indexRowData != null);

            return new Version(indexRowData[2], indexRowData[3], indexRowData[4]);
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public static Version GetNetMCUFirmwareVersion(byte[] indexRowData, byte[] detailsRowData = null)
        {
            Debug.Assert(indexRowData != null);

            return new Version(indexRowData[5], indexRowData[6], indexRowData[7]);
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
    }
}
