/*
 * Converts 40-bit unique IDs between a number and four outside forms: an 8-character base-32 code,
 * a 10-digit hex string, and 5-byte or 12-byte big-endian arrays. The text code packs 5 bits per
 * character, most significant first. Its 32-character alphabet leaves out I, O, Q and V.
 * EncodeToken and DecodeToken map single 5-bit values, and the public methods loop over them. The
 * byte forms are filled least significant first and then reversed, so the readers reverse again
 * before shifting. GetPasspartout derives a number below 10000 from the 5-byte form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public static class UniqueIDHelper
{
    /// <summary>
    /// 40 bits: 8 text characters of 5 bits each, or 10 hex digits, or 5 bytes.
    /// </summary>
    public const ulong MIN_UNIQUE_ID = 0x0000000000;
    public const ulong MAX_UNIQUE_ID = 0xffffffffff;

    /// <summary>
    /// Used only to test membership in IsValidString; the order here differs from the token values,
    /// which EncodeToken defines.
    /// </summary>
    public static readonly char[] UNIQUEID_VALID_CHARS = new char[]
    {
        'A','B','C','D','E','F','G','H','J','K','L','M','N','P','R','S','T','U','W','X','Y','Z',
        '0','1','2','3','4','5','6','7','8','9'
    };

    /// <summary>
    /// Token values map in order to 0-9, A-H, J-N, P, R-U and W-Z, which skips I, O, Q and V. For
    /// example, 10 maps to 'A', 18 to 'J' and 31 to 'Z'.
    /// </summary>
    private static char EncodeToken(ulong token)
    {
        if (token < 0 || token > 0b11111) throw new ArgumentOutOfRangeException(Catalog.GetString("token must be within 0-31 range"));

        char encoded;
        //0-9
        if (token < 10)
        {
            encoded = (char)('0' + token);
            return encoded;
        }

        //a-h
        if (token < 18)
        {
            encoded = (char)('A' + (token - 10));
            return encoded;
        }

        //j-n
        if (token < 23)
        {
            encoded = (char)('J' + (token - 18));
            return encoded;
        }

        //p
        if (token < 24)
        {
            encoded = 'P';
            return encoded;
        }

        //r-u
        if (token < 28)
        {
            encoded = (char)('R' + (token - 24));
            return encoded;
        }

        //w-z
        encoded = (char)('W' + (token - 28));
        return encoded;
    }

    private static ulong DecodeToken(char token)
    {
        // Decoding ignores case; any character outside the alphabet, including I, O, Q and V,
        // reaches the throw at the end.
        token = char.ToUpper(token);

        long decoded;
        //0-9
        if (token >= '0' && token <= '9')
        {
            decoded = token - '0';
            return Convert.ToUInt64(decoded);
        }

        //a-h
        if (token >= 'A' && token <= 'H')
        {
            decoded = token - 'A' + 10;
            return Convert.ToUInt64(decoded);
        }

        //j-n
        if (token >= 'J' && token <= 'N')
        {
            decoded = token - 'J' + 18;
            return Convert.ToUInt64(decoded);
        }

        //p
        if (token == 'P')
        {
            decoded = 23;
            return Convert.ToUInt64(decoded);
        }

        //r-u
        if (token >= 'R' && token <= 'U')
        {
            decoded = token - 'R' + 24;
            return Convert.ToUInt64(decoded);
        }

        //w-z
        if (token >= 'W' && token <= 'Z')
        {
            decoded = token - 'W' + 28;
            return Convert.ToUInt64(decoded);
        }

        throw new ArgumentOutOfRangeException(nameof(token));
    }

    /// <summary>
    /// Converts unique ID to encoded string
    /// </summary>
    /// <param name="uniqueID">Must be within 0x0000000000-0xFFFFFFFFFF</param>
    public static string ToString(ulong uniqueID)
    {
        if (uniqueID < MIN_UNIQUE_ID || uniqueID > MAX_UNIQUE_ID)
            throw new ArgumentOutOfRangeException($"uniqueID must be within {MIN_UNIQUE_ID:X}-{MAX_UNIQUE_ID:X} range");

        var tokens = new List<ulong>();

        // Eight shifts (35, 30, ..., 0) take 5 bits each, most significant first. Example: 0x21
        // (33) yields tokens 0,0,0,0,0,0,1,1, giving "00000011".
        for (int shift = 35; shift >= 0; shift -= 5)
        {
            ulong token = (uniqueID >> shift) & 0b11111;
            tokens.Add(token);
        }

        var sb = new StringBuilder();
        foreach (var token in tokens)
        {
            var chr = EncodeToken(token);
            sb.Append(chr);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Converts unique ID to hex string
    /// </summary>
    /// <param name="uniqueID">Must be within 0x0000000000-0xFFFFFFFFFF</param>
    public static string ToHexString(ulong uniqueID)
    {
        if (uniqueID < MIN_UNIQUE_ID || uniqueID > MAX_UNIQUE_ID)
            throw new ArgumentOutOfRangeException($"uniqueID must be within {MIN_UNIQUE_ID:X}-{MAX_UNIQUE_ID:X} range");

        long l = Convert.ToInt64(uniqueID);
        // Pads to exactly 10 upper-case digits; for example, 0x21 becomes "0000000021".
        string hex = Convert.ToString(l, 16).PadLeft(10, '0').ToUpper();
        return hex;
    }

    /// <summary>
    /// Converts unique ID to byte array of length 12 (first 5 bytes contain unique ID)
    /// </summary>
    /// <param name="uniqueID">Must be within 0x0000000000-0xFFFFFFFFFF</param>
    public static byte[] ToByteArray12(ulong uniqueID)
    {
        if (uniqueID < MIN_UNIQUE_ID || uniqueID > MAX_UNIQUE_ID)
            throw new ArgumentOutOfRangeException($"uniqueID must be within {MIN_UNIQUE_ID:X}-{MAX_UNIQUE_ID:X} range");

        var bytes = new byte[12];

        // Bytes go into indexes 7-11, least significant first. The full reverse then moves them to
        // indexes 0-4, most significant first, and leaves indexes 5-11 as zero.
        for (int shift = 0; shift < 5; shift++)
        {
            var shifted = shift * 8;
            ulong byteValue = (uniqueID >> shifted) & 0xFF;
            bytes[shift + 7] = Convert.ToByte(byteValue);
        }

        byte[] result = bytes.AsEnumerable().Reverse().ToArray();
        return result;
    }

    /// <summary>
    /// Converts unique ID to byte array of length 5
    /// </summary>
    /// <param name="uniqueID">Must be within 0x0000000000-0xFFFFFFFFFF</param>
    public static byte[] ToByteArray5(ulong uniqueID)
    {
        if (uniqueID < MIN_UNIQUE_ID || uniqueID > MAX_UNIQUE_ID)
            throw new ArgumentOutOfRangeException($"uniqueID must be within {MIN_UNIQUE_ID:X}-{MAX_UNIQUE_ID:X} range");

        var bytes = new byte[5];

        // For example, 0x0102030405 is filled as {05,04,03,02,01} and then reversed to
        // {01,02,03,04,05}.
        for (int shift = 0; shift < 5; shift++)
        {
            var shifted = shift * 8;
            ulong byteValue = (uniqueID >> shifted) & 0xFF;
            bytes[shift] = Convert.ToByte(byteValue);
        }

        byte[] result = bytes.AsEnumerable().Reverse().ToArray();
        return result;
    }

    /// <summary>
    /// Converts unique ID from encoded string to unique ID
    /// </summary>
    /// <returns>Unique ID</returns>
    public static ulong FromString(string encodedString)
    {
        // An empty string is accepted and yields 0; any length other than 0 or 8 is rejected.
        if (encodedString.Length != 0 && encodedString.Length != 8)
        {
            throw new ArgumentException(nameof(encodedString));
        }

        ulong uniqueID = 0;
        if (encodedString.Length > 0)
        {
            for (int i = 0; i < 8; i++)
            {
                char chr = encodedString[i];

                ulong value = DecodeToken(chr);
                // Example: "00000011" sets 1 << 5 and 1 << 0, giving 33, which is the inverse of
                // ToString.
                uniqueID |= value << (35 - 5 * i);
            }
        }

        return uniqueID;
    }

    /// <summary>
    /// Converts unique ID from hex string to unique ID
    /// </summary>
    public static ulong FromHexString(string hexString)
    {
        // Ten hex digits cap the result at MAX_UNIQUE_ID, so no separate range check follows.
        if (hexString.Length > 10) throw new ArgumentException(nameof(hexString));

        ulong u = Convert.ToUInt64(hexString, 16);
        return u;
    }

    public static ulong FromByteArray12(byte[] byteArray, int startIndex)
    {
        System.Diagnostics.Debug.Assert(byteArray != null);
        System.Diagnostics.Debug.Assert(startIndex < byteArray.Length);
        System.Diagnostics.Debug.Assert(byteArray.Length >= startIndex + 12);

        // Only the first 5 of the 12 bytes carry the ID, matching the layout ToByteArray12 writes.
        var bytes = new byte[5];
        Array.Copy(byteArray, startIndex, bytes, 0, 5);

        return FromByteArray5(bytes);
    }

    public static ulong FromByteArray5(byte[] byteArray)
    {
        if (byteArray == null || byteArray.Length != 5) throw new ArgumentException(nameof(byteArray));

        ulong uniqueID = 0;

        // Reversing puts the last (least significant) byte first, so byte i shifts by 8*i. This
        // makes byteArray[0] the most significant byte, the inverse of ToByteArray5.
        var reversed = byteArray.AsEnumerable().Reverse().ToArray();

        for (int i = 0; i < 5; i++)
        {
            var shift = i * 8;
            ulong value = Convert.ToUInt64(reversed[i]) << shift;
            uniqueID |= value;
        }

        return uniqueID;
    }

    public static ulong FromByteArray5(byte[] byteArray, int startIndex)
    {
        System.Diagnostics.Debug.Assert(byteArray != null);
        System.Diagnostics.Debug.Assert(startIndex < byteArray.Length);
        System.Diagnostics.Debug.Assert(byteArray.Length >= startIndex + 5);

        var bytes = new byte[5];
        Array.Copy(byteArray, startIndex, bytes, 0, 5);

        return FromByteArray5(bytes);
    }

    public static bool IsValidString(string? uniqueIDString)
    {
        bool isValid = true;
        // Null and empty count as valid, in line with FromString reading an empty string as 0. An
        // 8-character string passes only if every character, in either case, is in the alphabet.
        // Any other length fails.
        if (uniqueIDString?.Length == 8)
        {
            string upping = uniqueIDString.ToUpper();
            foreach (var chr in upping)
            {
                if (!UNIQUEID_VALID_CHARS.Contains(chr))
                {
                    isValid = false;
                    break;
                }
            }
        }
        else if (!string.IsNullOrEmpty(uniqueIDString))
        {
            isValid = false;
        }

        return isValid;
    }

    /// <summary>
    /// Checks whether Unique ID is valid. (Unique ID should not be zero)
    /// </summary>
    /// <returns>True if Unique ID is valid.</returns>
    public static bool IsValidUniqueID(ulong uniqueID) => uniqueID != 0;

    public static ushort GetPasspartout(string encodedString)
    {
        ulong u = FromString(encodedString);
        return GetPasspartout(u);
    }

    public static ushort GetPasspartout(ulong uniqueID)
    {
        byte[] bbuniqueID = ToByteArray5(uniqueID);

        // All 5 big-endian bytes are XORed together, then scaled and offset using byte 3. The
        // largest value before the modulo is 255*256+127 = 65407, so the int cannot overflow. The
        // modulo keeps the result between 0 and 9999, which fits in a ushort.
        int n = 0;
        foreach (var item in bbuniqueID)
        {
            n = n ^ item;
        }

        // Example: ID 0x0102 gives bytes {00,00,00,01,02}. The XOR is 3, byte 3 is 1, so n = 3*2 +
        // 0 = 6, and the result is 6.
        n *= bbuniqueID[3] + 1;
        n += bbuniqueID[3] >> 1;
        n = n % 10000;

        ushort pp = (ushort)n;
        return pp;
    }
}
