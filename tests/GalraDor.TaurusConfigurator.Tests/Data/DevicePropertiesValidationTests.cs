/*
 * Checks that the optical detector's property view model passes a well-formed UniqueID string on
 * to its model and turns a malformed one into a validation error.
 */
using System.Globalization;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Data
{
    public class DevicePropertiesValidationTests
    {
        [Fact]
        public void UniqueID_AValidCodeReachesTheModel_AnInvalidOneIsAnErrorAndLeavesTheModel()
        {
            // The culture is set to English first, because the error text compared below is
            // translated through the gettext helper.
            Localization.GettextHelper.SetCulture(new CultureInfo("en"));
            var system = new SystemModel(1, 2, FrequencyBand.ISM_868_MHz);
            var model = (OpticalDetectorModel)ChildDeviceModelHelper.CreateDevice(system, DeviceIdentifier.FireDetector_Optical, OEMVariant.TauREX);
            var properties = new OpticalDetectorPropertiesViewModel(model);

            properties.UniqueIDString = UniqueIDHelper.ToString(0x0102030405);
            Assert.False(properties.Validate());
            Assert.Equal(0x0102030405UL, model.UniqueID);
            // The UniqueID must also appear in the details row, read back from offset 1 of the
            // byte array.
            Assert.Equal(0x0102030405UL, UniqueIDHelper.FromByteArray12(model.GetDetailsData(), 1));

            properties.UniqueIDString = "ABCDEFGHI";
            Assert.True(properties.HasErrors);
            Assert.Equal(new[] { "Invalid UniqueID" }, properties.GetErrors(nameof(properties.UniqueIDString)).Cast<string>());
            // After the rejected input the model still holds the earlier UniqueID, so the bad
            // string did not reach it.
            Assert.Equal(0x0102030405UL, model.UniqueID);
        }
    }
}
