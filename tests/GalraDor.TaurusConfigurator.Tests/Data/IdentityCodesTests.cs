/*
 * Checks the parsers of two identity codes: the text on a device label, read per OEM variant, and
 * the USB serial number. Both yield the device identifier and the UniqueID, and both give null for
 * text they refuse.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Data
{
    public class IdentityCodesTests
    {
        [Fact]
        public void DeviceLabel_IsReadIntoFamilyBandIdentifierAndUniqueID()
        {
            // The UniqueID part is built with UniqueIDHelper, so the tests follow whatever text
            // form it uses.
            string uid = UniqueIDHelper.ToString(0x0102030405);
            var label = BarcodeData.FromString(OEMVariant.TauREX, "01011302 020301 03" + uid);

            Assert.NotNull(label);
            Assert.Equal(DeviceFamily.Taurus, label.DeviceFamily);
            Assert.Equal(FrequencyBand.ISM_868_MHz, label.FrequencyBand);
            Assert.Equal((byte)3, label.IDRevision);
            Assert.Equal((byte)0x02, label.CustomerCode);
            Assert.Equal(DeviceIdentifier.FireDetector_Optical, label.DeviceIdentifier);
            Assert.Equal(0x0102030405UL, label.UniqueID);
            // ToString gives a shorter form than the parsed text. That form parses back to the
            // same UniqueID and is also accepted under TauREX_Lites.
            Assert.Equal("0101 020301 03" + uid, label.ToString());
            Assert.Equal(label.UniqueID, BarcodeData.FromString(OEMVariant.TauREX, label.ToString()).UniqueID);
            Assert.NotNull(BarcodeData.FromString(OEMVariant.TauREX_Lites, label.ToString()));
        }

        [Fact]
        public void DeviceLabel_FromAnotherFamily_OrWithoutItsUniqueID_IsRefused()
        {
            string text = "0101 020301 03" + UniqueIDHelper.ToString(0x0102030405);

            // The first text is valid for TauREX, but under SafeEscapEX it is refused. The two
            // texts after it, whose later groups differ from the valid layout, are refused as
            // well.
            Assert.Null(BarcodeData.FromString(OEMVariant.SafeEscapEX, text));
            Assert.Null(BarcodeData.FromString(OEMVariant.TauREX, "0101 020301 0300000000"));
            Assert.Null(BarcodeData.FromString(OEMVariant.TauREX, "0101 02030 03" + UniqueIDHelper.ToString(1)));
        }

        [Fact]
        public void UsbSerialNumber_IsReadIntoIdentifierAndUniqueID()
        {
            var sn = UsbSerialNumber.FromString("010D" + UniqueIDHelper.ToString(0x0A0B0C0D0E));

            Assert.Equal(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, sn.DeviceIdentifier);
            Assert.Equal(0x0A0B0C0D0EUL, sn.UniqueID);
            // A serial number with the identifier but no UniqueID part gives null.
            Assert.Null(UsbSerialNumber.FromString("010D"));
        }
    }
}
