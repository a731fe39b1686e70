/*
 * Turns 16 by 16 matrices of link quality, packet received ratio and distance values into tab- and
 * newline-separated text, and back again. Each value is first mapped to a raw integer by a
 * matching pair of functions and written in decimal. Decoding parses rows and cells in the same
 * order and maps each raw number back. The square helpers serve link quality and packet ratio,
 * while distance has its own pair that stores only the cells above the diagonal, as float bit
 * patterns.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public static class DiscoveryMatricesHelper
    {
        #region Local Helpers

        /// <summary>
        /// Writes all 256 cells row by row, each followed by a tab, with a newline after each row.
        /// The decoder relies on the tab after every cell, including the last one in a row, to find
        /// where each value ends.
        /// </summary>
        private static string _EncodeSquareBytesMatrix(double[,] matrix, Func<double, byte> rawValueFunc)
        {
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);
            Debug.Assert(rawValueFunc != null);

            var builder = new StringBuilder();

            int matrixLength = matrix.Length;

            if (matrixLength > 0)
            {
                for (int i = 0; i < 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        var byteValue = rawValueFunc(matrix[i, j]);

                        builder.Append(byteValue + "\t");
                    }

                    builder.Append("\n");
                }
            }

            return builder.ToString();
        }

        private static void _DecodeSquareBytesMatrix(string encodedString, Func<byte, double> valueFunc, double[,] matrix)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(valueFunc != null);
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            int startIndex = 0;
            int endIndex = 0;

            for (int i = 0; i < 16; i++)
            {
                // IndexOf returns -1 when a row lacks its newline, and Substring then throws, so a
                // truncated string fails rather than yielding a partial matrix. Any text after the
                // sixteenth row is ignored.
                endIndex = encodedString.IndexOf("\n", startIndex);
                var endByte = encodedString.Substring(startIndex, endIndex - startIndex);
                startIndex = endIndex + 1;

                int innerStartIndex = 0;
                for (int j = 0; j < 16; j++)
                {
                    int innerEndIndex = endByte.IndexOf("\t", innerStartIndex);
                    var valueString = endByte.Substring(innerStartIndex, innerEndIndex - innerStartIndex);
                    innerStartIndex = innerEndIndex + 1;

                    // Convert.ToByte throws on text that is not a whole number from 0 to 255.
                    var byteValue = Convert.ToByte(valueString);
                    matrix[i, j] = valueFunc(byteValue);
                }
            }
        }

        private static double[,] _DecodeSquareBytesMatrix(string encodedString, Func<byte, double> valueFunc)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(valueFunc != null);

            var matrix = new double[16, 16];

            _DecodeSquareBytesMatrix(encodedString, valueFunc, matrix);

            return matrix;
        }

        #endregion

        #region Link Quality

        /// <summary>
        /// The byte is reinterpreted as signed, so raw values above 127 become negative: raw 200
        /// gives -56.
        /// </summary>
        public static double GetLinkQualityValue(byte rawValue)
        {
            return Convert.ToDouble((sbyte)rawValue);
        }

        public static byte GetLinkQualityRawValue(double value)
        {
            // Convert.ToSByte rounds to the nearest integer and throws an OverflowException
            // outside -128 to 127. The cast back to byte keeps the bit pattern, so -56 is stored
            // as 200.
            return (byte)Convert.ToSByte(value);
        }

        public static string EncodeLinkQualityMatrix(double[,] matrix)
            => _EncodeSquareBytesMatrix(matrix, GetLinkQualityRawValue);

        public static double[,] DecodeLinkQualityMatrix(string encodedString)
            => _DecodeSquareBytesMatrix(encodedString, GetLinkQualityValue);

        public static void DecodeLinkQualityMatrix(string encodedString, double[,] matrix)
            => _DecodeSquareBytesMatrix(encodedString, GetLinkQualityValue, matrix);

        #endregion

        #region Packet Received Ratio

        public static double GetPacketReceivedRatioValue(byte rawValue)
        {
            // Raw values count half steps: raw 37 gives 18.5, so decoded values run from 0 to
            // 127.5.
            return Convert.ToDouble(rawValue / 2d);
        }

        public static byte GetPacketReceivedRatioRawValue(double value)
        {
            // Doubling and then Convert.ToByte rounds to the nearest half step, and throws outside
            // 0 to 127.5; 18.5 becomes 37.
            return Convert.ToByte(value * 2d);
        }

        public static string EncodePacketReceivedRatioMatrix(double[,] matrix)
            => _EncodeSquareBytesMatrix(matrix, GetPacketReceivedRatioRawValue);

        public static double[,] DecodePacketReceivedRatioMatrix(string encodedString)
            => _DecodeSquareBytesMatrix(encodedString, GetPacketReceivedRatioValue);

        public static void DecodePacketReceivedRatioMatrix(string encodedString, double[,] matrix)
            => _DecodeSquareBytesMatrix(encodedString, GetPacketReceivedRatioValue, matrix);

        #endregion

        #region Distance

        public static double GetDistanceValue(uint rawValue)
        {
            // The uint's four bytes are read back as a float, so the raw value is a bit pattern,
            // not a scaled number: 1065353216 decodes to 1.0.
            byte[] buffer = BitConverter.GetBytes(rawValue);
            return BitConverter.ToSingle(buffer, 0);
        }

        public static uint GetDistanceRawValue(double value)
        {
            // Narrowing to float drops double precision before the bits are taken, so a round trip
            // returns the nearest float, not the original double.
            byte[] buffer = BitConverter.GetBytes((float)value);
            return BitConverter.ToUInt32(buffer, 0);
        }

        public static string EncodeDistanceMatrix(double[,] matrix)
        {
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            var builder = new StringBuilder();

            int matrixLength = matrix.Length;

            if (matrixLength > 0)
            {
                for (int i = 0; i < 16; i++)
                {
                    // Only cells above the diagonal are written, so row i holds 15 - i values and
                    // the last row is an empty line; cells on and below the diagonal are not
                    // stored.
                    for (int j = i + 1; j < 16; j++)
                    {
                        uint uIntValue = GetDistanceRawValue(matrix[i, j]);

                        builder.Append(uIntValue + "\t");
                    }

                    builder.Append("\n");
                }
            }

            return builder.ToString();
        }

        public static void DecodeDistanceMatrix(string encodedString, double[,] matrix)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            int startIndex = 0;
            int endIndex = 0;

            for (int i = 0; i < 16; i++)
            {
                endIndex = encodedString.IndexOf("\n", startIndex);
                var endByte = encodedString.Substring(startIndex, endIndex - startIndex);
                startIndex = endIndex + 1;

                int innerStartIndex = 0;
                // Only the cells above the diagonal are filled. In the overload that takes a
                // matrix, the other cells keep whatever they held; in the one that creates a
                // matrix, they stay 0.
                for (int j = i + 1; j < 16; j++)
                {
                    int innerEndIndex = endByte.IndexOf("\t", innerStartIndex);
                    var valueString = endByte.Substring(innerStartIndex, innerEndIndex - innerStartIndex);
                    innerStartIndex = innerEndIndex + 1;

                    var uIntValue = Convert.ToUInt32(valueString);
                    matrix[i, j] = GetDistanceValue(uIntValue);
                }
            }
        }

        public static double[,] DecodeDistanceMatrix(string encodedString)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));

            var matrix = new double[16, 16];
            DecodeDistanceMatrix(encodedString, matrix);

            return matrix;
        }

        #endregion
    }
}
