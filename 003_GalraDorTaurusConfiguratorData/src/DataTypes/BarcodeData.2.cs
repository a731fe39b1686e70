/*
 * Parses and prints a device barcode made of whitespace-separated hex tokens, each a two-character
 * token identifier followed by its payload. FromString starts from a private instance holding the
 * None_00 and zero defaults and fills it token by token. It returns null when a token is
 * malformed, a hex conversion fails or either mandatory field is still at its default. ToString
 * writes the family, identifier and unique ID tokens back in that order, one space apart, in the
 * form FromString reads. The public constructor builds a Taurus barcode directly without parsing.
 */
using System;
using System.Text;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public class BarcodeData
{
    public DeviceFamily DeviceFamily
    {
        get;
        private set;
    }

    // DeviceFamily==Taurus
    public FrequencyBand? FrequencyBand
    {
        get;
        private set;
    }

    /// <summary>
    /// Like FrequencyBand and CustomerCode, this stays null unless an eight-character family token
    /// was parsed.
    /// </summary>
    public byte? IDRevision
    {
        get;
        private set;
    }

    public byte? CustomerCode
    {
        get;
        private set;
    }

    public DeviceIdentifier DeviceIdentifier
    {
        get;
        private set;
    }

    public ulong UniqueID
    {
        get;
        private set;
    }

    /// <summary>
    /// The None_00 and zero values set here are the markers FromString tests at the end to find a
    /// missing identifier or unique ID.
    /// </summary>
    private BarcodeData()
    {
        DeviceFamily = DeviceFamily.None_00;
        DeviceIdentifier = DeviceIdentifier.None_00;
        UniqueID = 0;
    }

    /// <summary>
    /// Always records the Taurus family; FrequencyBand, IDRevision and CustomerCode stay null.
    /// </summary>
    public BarcodeData(OEMVariant oemVariant, DeviceIdentifier deviceIdentifier, ulong uniqueID)
    {
        DeviceFamily = DeviceFamily.Taurus;
        DeviceIdentifier = deviceIdentifier;
        UniqueID = uniqueID;
    }

    public static BarcodeData FromString(OEMVariant oemVariant, string barcodeText)
    {
        try
        {
            var result = new BarcodeData();
            // Split with no arguments splits on any whitespace, so two spaces in a row give an
            // empty token, which the length check below rejects.
            var strArray = barcodeText.Split();

            // Text with fewer than three tokens is rejected outright, even though only two fields
            // are checked as mandatory at the end.
            if (strArray.Length < 3)
                return null;

            foreach (var t in strArray)
            {
                // Token length must be at least 3 chars:
                // XX (identifier)
                // YY (little endian data payload)
                if (t.Length < 3)
                    return null;

                var tokenIdentifierString = t.Substring(0, 2);
                // The first two characters are read as hex, so a token starting "1F" gives
                // identifier 0x1F; a non-hex pair throws FormatException, which the catch below
                // turns into null.
                var tokenIdentifier = (BarcodeTokenIdentifier)Convert.ToByte(tokenIdentifierString, 16);

                // Each case assigns into the same result, so a repeated token overwrites the value
                // taken from an earlier one.
                switch (tokenIdentifier)
                {
                    case BarcodeTokenIdentifier.DeviceFamily:
                        {
                            // [0xXXYYZZZZ] 4 bytes
                            if (t.Length != 4 && t.Length != 8)
                                return null;

                            // Only four-character tokens (family only) and eight-character tokens
                            // (family plus band, revision and customer code) get this far.
                            var deviceFamilyString = t.Substring(2, 2);
                            var deviceFamily = (DeviceFamily)Convert.ToByte(deviceFamilyString, 16);

                            // The family must be allowed for the OEM variant; a barcode with no
                            // family token never reaches this check and keeps None_00.
                            if (!deviceFamily.IsCompatible(oemVariant))
                                return null;

                            result.DeviceFamily = deviceFamily;

                            // In an eight-character token, character 4 is the band nibble,
                            // character 5 the revision nibble and characters 6–7 the customer code
                            // byte.
                            if (t.Length == 8)
                            {
                                var frequencyBandString = t.Substring(4, 1);
                                result.FrequencyBand = (FrequencyBand)Convert.ToByte(frequencyBandString, 16);

                                var idRevisionString = t.Substring(5, 1);
                                result.IDRevision = Convert.ToByte(idRevisionString, 16);

                                var customerCodeString = t.Substring(6, 2);
                                result.CustomerCode = Convert.ToByte(customerCodeString, 16);
                            }
                        }
                        break;

                    case BarcodeTokenIdentifier.DeviceIdentifier:
                        {
                            // [0xXXYYYY] 3 bytes
                            if (t.Length != 6)
                                return null;

                            var identifierString = t.Substring(2, 4);
                            // The four hex characters after the identifier are handed to
                            // DeviceIdentifierHelper, and a false result rejects the whole
                            // barcode.
                            bool convertSucceeded = DeviceIdentifierHelper.TryGetIdentifier(identifierString, out DeviceIdentifier identifier);

                            if (!convertSucceeded)
                                return null;

                            result.DeviceIdentifier = identifier;
                        }
                        break;

                    case BarcodeTokenIdentifier.UniqueID:
                        {
                            // [0xXXYYYYYYYY] 5 bytes
                            if (t.Length != 2 + 8)
                                return null;

                            // The length check above requires exactly eight characters after the
                            // two-character identifier.
                            var uniqueIDString = t.Substring(2);
                            result.UniqueID = UniqueIDHelper.FromString(uniqueIDString);
                        }
                        break;

                    case BarcodeTokenIdentifier.Reserved_00:
                    case BarcodeTokenIdentifier.Reserved_FF:
                        // Ignore
                        break;

                    default:
                        // Ignore Unknown Tokens to support compatibility with future
                        break;
                }
            }

            // Check the 2 mandatory fields
            if (result.DeviceIdentifier == DeviceIdentifier.None_00 || result.UniqueID == 0)
                return null;

            // Reached only when every token passed its checks and both mandatory fields were set.
            return result;
        }
        catch (FormatException)
        {
            // Only FormatException is turned into null; any other exception from the helpers
            // reaches the caller.
            return null;
        }
    }

    public override string ToString()
    {
        var barcodeTokenDataString = new StringBuilder();
        // Each value follows its token identifier as hex, so the Taurus family (1) prints as the
        // identifier's two hex digits and then "01". FrequencyBand, IDRevision and CustomerCode
        // are not written, so parsing this output leaves them null.
        barcodeTokenDataString.AppendFormat("{0:X2}{1:X2} ", (byte)BarcodeTokenIdentifier.DeviceFamily, (byte)DeviceFamily);
        barcodeTokenDataString.AppendFormat("{0:X2}{1} ", (byte)BarcodeTokenIdentifier.DeviceIdentifier, DeviceIdentifier.ToHexString());
        barcodeTokenDataString.AppendFormat("{0:X2}{1}", (byte)BarcodeTokenIdentifier.UniqueID, UniqueIDHelper.ToString(UniqueID));
        return barcodeTokenDataString.ToString();
    }
}
