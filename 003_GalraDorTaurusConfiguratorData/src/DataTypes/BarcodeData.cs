/*
 * Holds the fields printed on a device label barcode and converts them to and from the scanner's
 * text. That text is a set of space-separated tokens, each a two-hex-digit token id followed by
 * hex payload. FromString fills the private empty instance token by token and returns null for any
 * malformed, incompatible or incomplete input. ToString writes the family, identifier and unique
 * ID tokens in the form FromString accepts. It never writes the frequency band, ID revision or
 * customer code, so those three are lost in a round trip.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Linq;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Storation class for Taurus device label data
    /// </summary>
    public class BarcodeData
    {
        /// <summary>
        /// FromString tests these starting values afterwards. A None_00 identifier or a zero unique
        /// ID means that token never arrived, while DeviceFamily may stay None_00.
        /// </summary>
        private BarcodeData()
        {
            DeviceFamily = DeviceFamily.None_00;
            DeviceIdentifier = DeviceIdentifier.None_00;
            UniqueID = 0;
        }

        /// <summary>
        /// Constructor for Taurus devices
        /// </summary>
        /// <param name="oemVariant">The product variant</param>
        /// <param name="deviceIdentifier">The device identifier</param>
        /// <param name="uniqueID">The unique ID of the device</param>
        public BarcodeData(OEMVariant oemVariant, DeviceIdentifier deviceIdentifier, UInt64 uniqueID)
        {
            // Pararameters are unused for Taurus devices at the time
            DeviceFamily = DeviceFamily.Taurus;
            DeviceIdentifier = deviceIdentifier;
            UniqueID = uniqueID;
        }

        /// <summary>
        /// 2BY3BY header
        /// </summary>
        public DeviceFamily DeviceFamily { get; private set; }

        /// <summary>
        /// Frequency band info
        /// </summary>
        public FrequencyBand? FrequencyBand { get; private set; }

        /// <summary>
        /// Device type info
        /// </summary>
        public Byte? IDRevision { get; private set; }

        /// <summary>
        /// Product class info
        /// </summary>
        public Byte? CustomerCode { get; private set; }

        /// <summary>
        /// Device model identifier
        /// </summary>
        public DeviceIdentifier DeviceIdentifier { get; private set; }

        /// <summary>
        /// The unique ID of the device
        /// </summary>
        public UInt64 UniqueID { get; private set; }

        /// <summary>
        /// Parse values from its ASCII hexadecimal representation retrieved from the barcode scanner
        /// </summary>
        /// <param name="barcodeText">The barcode text to parse</param>
        /// <returns>The <see cref="BarcodeData"/> if no errors occurred, <see langword="null"/> otherwise</returns>
        public static BarcodeData FromString(OEMVariant oemVariant, string barcodeText)
        {
            try
            {
                BarcodeData barcodeData = new BarcodeData();

                // Split with no arguments breaks on any whitespace, and two separators in a row
                // yield an empty token, which the length check below refuses. A null barcodeText
                // throws NullReferenceException, which the FormatException handler does not catch.
                // Fewer than three tokens are refused outright, although only the identifier and
                // unique ID are required later.
                String[] digitalDataTokens = barcodeText.Split();
                if (digitalDataTokens.Length < 3)
                {
                    return null;
                }

                foreach (String digitalDataToken in digitalDataTokens)
                {
                    if (digitalDataToken.Length < 3)
                    {
                        return null;
                    }

                    String tokenIdentifierData = digitalDataToken.Substring(0, 2);
                    // The first two characters are parsed as a hex byte, and a non-hex pair throws
                    // FormatException, which ends in null. Any byte casts to a token id. Ids not
                    // matched by a case below, like the reserved ones, are simply skipped. A
                    // repeated token overwrites the earlier value.
                    BarcodeTokenIdentifier tokenIdentifier = (BarcodeTokenIdentifier)Convert.ToByte(tokenIdentifierData, 16);

                    switch (tokenIdentifier)
                    {
                        case BarcodeTokenIdentifier.DeviceFamily:
                        {
                            // A family token has 4 characters (id and family) or 8 (id, family,
                            // band digit, revision digit and customer byte); any other length
                            // refuses the barcode.
                            if ((digitalDataToken.Length != 4) && (digitalDataToken.Length != 8))
                            {
                                return null;
                            }

                            // DEVICE FAMILY CODE
                            string deviceFamilyData = digitalDataToken.Substring(2, 2);
                            DeviceFamily deviceFamily = (DeviceFamily)Convert.ToByte(deviceFamilyData, 16);
                            // A family that the current variant does not accept rejects the whole
                            // barcode.
                            if (!deviceFamily.IsCompatible(oemVariant))
                            {
                                return null;
                            }
                            barcodeData.DeviceFamily = deviceFamily;

                            // Example: an 8-character token ending in 1234AB gives family 0x12,
                            // band 0x3, ID revision 0x4 and customer code 0xAB. Band and revision
                            // are single hex digits, so each lies in 0 to 15.
                            if (digitalDataToken.Length == 8)
                            {
                                // FREQUENCY BAND
                                string frequencyBandData = digitalDataToken.Substring(4, 1);
                                barcodeData.FrequencyBand = (FrequencyBand)Convert.ToByte(frequencyBandData, 16);

                                // ID REVISION
                                string idRevisionData = digitalDataToken.Substring(5, 1);
                                barcodeData.IDRevision = Convert.ToByte(idRevisionData, 16);

                                // CUSTOMER CODE
                                string customerCodeData = digitalDataToken.Substring(6, 2);
                                barcodeData.CustomerCode = Convert.ToByte(customerCodeData, 16);
                            }
                            break;
                        }
                        case BarcodeTokenIdentifier.DeviceIdentifier:
                        {
                            if (digitalDataToken.Length != 6)
                            {
                                return null;
                            }

                            string deviceIdentifierData = digitalDataToken.Substring(2, 4);
                            // The four characters after the id go to
                            // DeviceIdentifierHelper.TryGetIdentifier, and text it cannot resolve
                            // refuses the barcode.
                            if (!DeviceIdentifierHelper.TryGetIdentifier(deviceIdentifierData, out DeviceIdentifier deviceIdentifier))
                            {
                                return null;
                            }
                            barcodeData.DeviceIdentifier = deviceIdentifier;
                            break;
                        }
                        case BarcodeTokenIdentifier.UniqueID:
                        {
                            if (digitalDataToken.Length != 10)
                            {
                                return null;
                            }

                            // The eight characters after the id are handed to
                            // UniqueIDHelper.FromString.
                            String uniqueIdData = digitalDataToken.Substring(2);
                            barcodeData.UniqueID = UniqueIDHelper.FromString(uniqueIdData);
                            break;
                        }
                        case BarcodeTokenIdentifier.Reserved_00:
                        case BarcodeTokenIdentifier.Reserved_FF:
                        {
                            // DO NOTHING
                            break;
                        }
                    }
                }

                // A family token may be absent, leaving DeviceFamily at None_00 and the optional
                // fields null, but a missing identifier or a zero unique ID fails.
                if (barcodeData.DeviceIdentifier == DeviceIdentifier.None_00 || barcodeData.UniqueID == 0)
                {
                    return null;
                }

                return barcodeData;
            }
            catch (FormatException)
            {
                // Only FormatException becomes null; any other exception type raised during
                // parsing reaches the caller.
                return null;
            }
        }

        /// <summary>
        /// Generate an ASCII hexadecimal representation of the current instance as a <see langword="string"/>
        /// </summary>
        /// <returns>A <see langword="string"/> instance containing the ASCII hexadecimal representation of the current instance</returns>
        public override string ToString()
        {
            // Output is the family token (id and family byte as two hex digits each), a space, the
            // identifier token, a space, and the unique ID token, with no trailing space. A family
            // byte 0x0A prints as 0A.
            StringBuilder digitalDataBuilder = new StringBuilder();

            // DEVICE FAMILY CODE
            digitalDataBuilder.AppendFormat("{0:X2}{1:X2} ", (byte)BarcodeTokenIdentifier.DeviceFamily, (byte)DeviceFamily);

            // DEVICE IDENTIFIER
            digitalDataBuilder.AppendFormat("{0:X2}{1} ", (byte)BarcodeTokenIdentifier.DeviceIdentifier, DeviceIdentifier.ToHexString());

            // UNIQUE ID
            digitalDataBuilder.AppendFormat("{0:X2}{1}", (byte)BarcodeTokenIdentifier.UniqueID, UniqueIDHelper.ToString(UniqueID));

            return digitalDataBuilder.ToString();
        }
    }
}
