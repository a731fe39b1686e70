/*
 * xUnit tests of the device catalogue: child models rebuilt from their own table rows, Vega hub
 * defaults per OEM, identifiers split into type and subtype and parsed back from hex, and the
 * expander, coordinator and replacement rules. The tests share no fields. Those that need a system
 * build a SystemModel of their own, and the identifier tests call only static helpers and
 * extension methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Data
{
    public class DeviceCatalogueTests
    {
        /// <summary>
        /// Round trip: the index and details rows that the model writes are fed to CreateInstance.
        /// A field that either side drops shows up as a changed fault LED flag or as a different
        /// concrete type.
        /// </summary>
        [Fact]
        public void ChildDevice_ReadBackFromItsTableRows_KeepsItsModelAndLedSettings()
        {
            var system = new SystemModel(1, 2, FrequencyBand.ISM_868_MHz);
            var device = ChildDeviceModelHelper.CreateDevice(system, DeviceIdentifier.FireDetector_Optical, OEMVariant.TauREX);

            var read = ChildDeviceModelHelper.CreateInstance(1, 0, device.GetIndexData(), device.GetDetailsData());

            Assert.Equal(device.IsFaultLedEnabled, read.IsFaultLedEnabled);
            // A second identifier and OEM check that CreateInstance picks the model class from the
            // rows it is given.
            var detector = ChildDeviceModelHelper.CreateDevice(system, DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector, OEMVariant.Unrestricted);
            Assert.IsType(detector.GetType(), ChildDeviceModelHelper.CreateInstance(1, 1, detector.GetIndexData(), detector.GetDetailsData()));
        }

        [Fact]
        public void VegaEvacuationHub_DefaultCompatibilityMode_IsTheOneItsOEMDefaultsGiveIt()
        {
            var system = new SystemModel(1, 2, FrequencyBand.ISM_868_MHz);
            var hub = (VegaCoordinatorModel)NetworkDeviceModelHelper.CreateDevice(system, DeviceIdentifier.NetworkDevice_EvacuationHub_Vega, FrequencyBand.ISM_868_MHz, OEMVariant.TauREX);
            // OverwriteDefaultParameters runs before the check, so the assertion covers the value
            // that the OEM defaults put in place, whatever CreateDevice set.
            hub.OverwriteDefaultParameters(OEMVariant.TauREX);

            Assert.Equal(hub.CompatibilityMode, DefaultValuesHelper.GetDefaultVegaCoordinatorCompatibilityMode(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega, OEMVariant.TauREX));
        }

        [Fact]
        public void Identifier_SplitsIntoTypeAndSubtype_AndIsFoundAgainFromThem()
        {
            var id = DeviceIdentifier.NetworkDevice_VegaTranslatorMark2;

            Assert.Equal(DeviceType.NetworkDevice, id.GetDeviceType());
            Assert.Equal((byte)DeviceSubtype_NetworkDevice.VegaTranslatorMark2, id.GetDeviceSubtype_Operational());
            Assert.True(id.IsNetworkDevice());
            Assert.False(id.IsChildDevice());
            // The four-character hex form must parse back to the very same identifier through
            // TryGetIdentifier.
            Assert.Equal("010D", id.ToHexString());
            Assert.True(DeviceIdentifierHelper.TryGetIdentifier("010D", out DeviceIdentifier found));
            Assert.Equal(id, found);
        }

        [Fact]
        public void UnknownSubtype_FallsBackToTheUnknownIdentifierOfItsType()
        {
            // With subtype 0xEE the lookup still reports success, and the identifier it gives is
            // the Unknown one of the fire detector type.
            Assert.True(DeviceIdentifierHelper.TryGetIdentifier(DeviceType.FireDetector, 0xEE, out DeviceIdentifier found));
            Assert.Equal(DeviceIdentifier.FireDetector_Unknown, found);
        }

        [Fact]
        public void Compatibility_ExpanderMark2GoesUnderMark2Coordinators_AndTheTablesAgree()
        {
            // Compatibility is checked from both sides. A Mark2 translator accepts both expander
            // kinds, while ZenneNo accepts no Mark2 expander. A Mark2 expander lists the Mark2
            // translator as a coordinator, but not ZenneNo.
            var expanders = DeviceIdentifierHelper.GetCompatibleExpanderIdentifiers(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2).ToList();
            Assert.Contains(DeviceIdentifier.NetworkDevice_Expander, expanders);
            Assert.Contains(DeviceIdentifier.NetworkDevice_ExpanderMark2, expanders);
            Assert.DoesNotContain(DeviceIdentifier.NetworkDevice_ExpanderMark2,
                DeviceIdentifierHelper.GetCompatibleExpanderIdentifiers(DeviceIdentifier.NetworkDevice_ZenneNo));

            var coordinators = DeviceIdentifierHelper.GetCompatibleCoordinatorIdentifiers(DeviceIdentifier.NetworkDevice_ExpanderMark2).ToList();
            Assert.Contains(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, coordinators);
            Assert.DoesNotContain(DeviceIdentifier.NetworkDevice_ZenneNo, coordinators);
        }

        [Fact]
        public void Replaceability_ExpanderBecomesMark2OnlyUnderAMark2Coordinator_OrInAnInternalRelease()
        {
            var expander = DeviceIdentifier.NetworkDevice_Expander;

            // Under a Mark1 translator in a normal release, the only identifier an expander may
            // become is itself.
            Assert.Equal(new List<DeviceIdentifier> { expander }, expander.GetReplaceableIdentifiers(DeviceIdentifier.NetworkDevice_VegaTranslator, internalRelease: false));
            Assert.True(expander.IsReplaceableWith(DeviceIdentifier.NetworkDevice_ExpanderMark2, DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, internalRelease: false));
            // With no coordinator given, the internal release flag alone lets the expander become
            // Mark2.
            Assert.True(expander.IsReplaceableWith(DeviceIdentifier.NetworkDevice_ExpanderMark2, null, internalRelease: true));
            // Replacement is not symmetric: a Mark2 translator may not be turned back into a Mark1
            // one.
            Assert.False(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2.IsReplaceableWith(DeviceIdentifier.NetworkDevice_VegaTranslator, null, internalRelease: false));
        }
    }
}
