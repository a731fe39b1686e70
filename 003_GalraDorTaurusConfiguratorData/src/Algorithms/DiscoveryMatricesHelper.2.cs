/*
 * Converts 16 x 16 matrices of doubles to and from text, where each value becomes a raw integer
 * written in decimal and followed by a tab, and each row ends with "\n". The link quality and
 * packet received ratio matrices share one private byte encoder and decoder, and differ only in
 * the conversion function passed in. The distance matrix has its own pair, which writes only the
 * cells above the diagonal, each as the 32-bit pattern of a float. A decoder expects exactly the
 * layout its matching encoder writes, so the two must always be used as a pair.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    /// <summary>
    ///	Helper class for encoding/decoding network devices matrices stored in device's NOR
    /// </summary>
    public static class DiscoveryMatricesHelper
    {
        #region Private methods

        /// <summary>
        /// Encode 16 x 16 matrix as string with tab separated columns and lines separated by end-of-line characters
        /// </summary>
        /// <param name="matrix">Original matrix</param>
        /// <param name="rawValueFunc">Function that converts a raw value to a byte value</param>
        /// <returns>A string with the encoded matrix</returns>
        private static string _EncodeSquareBytesMatrix(double[,] matrix, Func<double, byte> rawValueFunc)
        {
            // These checks run only in debug builds; in release a smaller matrix fails with
            // IndexOutOfRangeException inside the loops instead.
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);
            Debug.Assert(rawValueFunc != null);

            var sb = new StringBuilder();

            // Generate string sb from matrix
            if (matrix.Length > 0)
            {
                for (int i = 0; i < 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        // Every cell goes through rawValueFunc, so one loop serves both byte
                        // matrices: for example, a link quality of -70 becomes 186 and a ratio of
                        // 97.5 becomes 195.
                        byte rawVal = rawValueFunc(matrix[i, j]);
                        // Every cell gets a trailing tab, including the last one in a row, because
                        // the decoder finds the end of each cell by searching for that tab.
                        sb.Append(rawVal.ToString() + "\t");
                    }
                    // The 16th row is also terminated, because the decoder needs the newline to
                    // cut out the last line.
                    sb.Append("\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decode a string encoded by function _EncodeSquareBytesMatrix and update the matrix
        /// </summary>
        /// <param name="encodedString">String encoded by function _EncodeSquareBytesMatrix</param>
        /// <param name="valueFunc">Function that converts a byte value to a matrix value</param>
        /// <param name="matrix">Matrix to be updated with decoded data</param>
        private static void _DecodeSquareBytesMatrix(string encodedString, Func<byte, double> valueFunc, double[,] matrix)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(valueFunc != null);
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            string line;
            int beginLine = 0;
            int beginLinePos;
            int beginCell;
            int beginCellPos;
            string cell;
            byte rawVal;

            for (int i = 0; i < 16; i++)
            {
                // If the text has fewer than 16 newline-terminated lines, IndexOf returns -1 and
                // the Substring below throws ArgumentOutOfRangeException.
                beginLinePos = encodedString.IndexOf("\n", beginLine);
                line = encodedString.Substring(beginLine, beginLinePos - beginLine);
                // Skips the newline so that the next search starts on the following line.
                beginLine = beginLinePos + 1;
                beginCell = 0;

                for (int j = 0; j < 16; j++)
                {
                    // A cell without a trailing tab makes the Substring below throw, and any text
                    // after the 16th tab is ignored.
                    beginCellPos = line.IndexOf("\t", beginCell);
                    cell = line.Substring(beginCell, beginCellPos - beginCell);
                    beginCell = beginCellPos + 1;

                    // Text outside 0..255 throws OverflowException and non-numeric text throws
                    // FormatException; rows decoded before the failure stay written in the matrix.
                    rawVal = Convert.ToByte(cell);
                    matrix[i, j] = valueFunc(rawVal);
                }
            }
        }

        /// <summary>
        /// Decode a string encoded by function _EncodeSquareBytesMatrix
        /// </summary>
        /// <param name="encodedString">String encoded by function _EncodeSquareBytesMatrix</param>
        /// <param name="valueFunc">Function that converts a byte value to a matrix value</param>
        /// <returns>Decoded matrix</returns>
        private static double[,] _DecodeSquareBytesMatrix(string encodedString, Func<byte, double> valueFunc)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(valueFunc != null);

            // A fresh matrix is allocated, and the in-place overload overwrites all 256 of its
            // cells.
            double[,] matrix = new double[16, 16];
            _DecodeSquareBytesMatrix(encodedString, valueFunc, matrix);
            return matrix;
        }

        #endregion

        #region LinkQuality matrix methods

        public static double GetLinkQualityValue(byte rawValue)
        {
            // Reads the byte as a signed value, so 186 becomes -70 and 30 stays 30.
            return Convert.ToDouble((sbyte)rawValue);
        }

        public static byte GetLinkQualityRawValue(double value)
        {
            // Rounds to the nearest integer and throws OverflowException outside -128..127; for
            // example, -70.4 becomes -70 and is stored as 186.
            return (byte)Convert.ToSByte(value);
        }

        public static string EncodeLinkQualityMatrix(double[,] matrix)
        {
            return _EncodeSquareBytesMatrix(matrix, GetLinkQualityRawValue);
        }

        public static double[,] DecodeLinkQualityMatrix(string encodedString)
        {
            return _DecodeSquareBytesMatrix(encodedString, GetLinkQualityValue);
        }

        public static void DecodeLinkQualityMatrix(string encodedString, double[,] matrix)
        {
            // Fills the caller's matrix instead of allocating a new one.
            _DecodeSquareBytesMatrix(encodedString, GetLinkQualityValue, matrix);
        }

        #endregion

        #region PacketsReceivedRatio matrix methods

        public static double GetPacketReceivedRatioValue(byte rawValue)
        {
            // The stored byte holds twice the ratio, which gives half-unit steps: 195 decodes to
            // 97.5 and 255 to 127.5.
            return Convert.ToDouble(rawValue / 2d);
        }

        public static byte GetPacketReceivedRatioRawValue(double value)
        {
            // The doubled value is rounded, so 48.3 becomes 97 and decodes back as 48.5; doubled
            // values that round outside 0..255 throw OverflowException.
            return Convert.ToByte(value * 2d);
        }

        public static string EncodePacketReceivedRatioMatrix(double[,] matrix)
        {
            return _EncodeSquareBytesMatrix(matrix, GetPacketReceivedRatioRawValue);
        }

        public static double[,] DecodePacketReceivedRatioMatrix(string encodedString)
        {
            return _DecodeSquareBytesMatrix(encodedString, GetPacketReceivedRatioValue);
        }

        public static void DecodePacketReceivedRatioMatrix(string encodedString, double[,] matrix)
        {
            _DecodeSquareBytesMatrix(encodedString, GetPacketReceivedRatioValue, matrix);
        }

        #endregion

        #region Distance matrix methods

        public static double GetDistanceValue(uint rawValue)
        {
            // Reinterprets the integer's bits as a float rather than converting the number; for
            // example, 1065353216 yields 1.0.
            byte[] array = BitConverter.GetBytes(rawValue);
            return BitConverter.ToSingle(array, 0);
        }

        public static uint GetDistanceRawValue(double value)
        {
            // The value is first narrowed to float, so precision is lost; PositiveInfinity is
            // stored as 2139095040.
            byte[] array = BitConverter.GetBytes((float)value);
            return BitConverter.ToUInt32(array, 0);
        }

        public static string EncodeDistanceMatrix(double[,] matrix)
        {
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            var sb = new StringBuilder();
            // Grava string sb com valores da "matrix"
            if (matrix.Length > 0)
            {
                uint rawVal;
                for (int i = 0; i < 16; i++)
                {
                    // Starting at i + 1 writes only the upper triangle, so row i holds 15 - i
                    // values, row 15 is an empty line, and 120 values are written in total.
                    for (int j = i + 1; j < 16; j++)
                    {
                        rawVal = GetDistanceRawValue(matrix[i, j]);
                        sb.Append(rawVal.ToString() + "\t");
                    }
                    sb.Append("\n");
                }
            }
            return sb.ToString();
        }

        public static void DecodeDistanceMatrix(string encodedString, double[,] matrix)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            Debug.Assert(matrix != null);
            Debug.Assert(matrix.GetLength(0) == 16);
            Debug.Assert(matrix.GetLength(1) == 16);

            string line;
            int beginLine = 0;
            int beginLinePos;
            int beginCell;
            int beginCellPos;
            string cell;
            uint rawVal;

            for (int i = 0; i < 16; i++)
            {
                beginLinePos = encodedString.IndexOf("\n", beginLine);
                line = encodedString.Substring(beginLine, beginLinePos - beginLine);
                beginLine = beginLinePos + 1;
                beginCell = 0;

                // Mirrors the encoder's triangle, so the diagonal and the lower triangle are never
                // assigned and keep whatever the caller's matrix held.
                for (int j = i + 1; j < 16; j++)
                {
                    beginCellPos = line.IndexOf("\t", beginCell);
                    cell = line.Substring(beginCell, beginCellPos - beginCell);
                    beginCell = beginCellPos + 1;

                    // Values outside the uint range throw OverflowException and non-numeric text
                    // throws FormatException.
                    rawVal = Convert.ToUInt32(cell);
                    matrix[i, j] = GetDistanceValue(rawVal);
                }
            }
        }

        public static double[,] DecodeDistanceMatrix(string encodedString)
        {
            Debug.Assert(!string.IsNullOrWhiteSpace(encodedString));
            // The diagonal and lower cells of this new matrix stay 0, because the decoder assigns
            // only the upper triangle.
            double[,] matrix = new double[16, 16];

            DecodeDistanceMatrix(encodedString, matrix);

            return matrix;
        }

        #endregion
    }
}
