/*
 * Converts between byte arrays and hex text in both directions, with two characters per byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public static class TypeHelper
	{
		#region Static Methods

		public static String ToHexString(this Byte[] byteArray)
		{
			Debug.Assert(byteArray != null);

			var builder = new StringBuilder();

			foreach (var curByte in byteArray)
			{
				// Lowercase, with a leading zero kept: {0x0A, 0xFF} becomes "0aff". An empty array
				// gives String.Empty.
				string curCharPair = curByte.ToString("x2");

				builder.Append(curCharPair);
			}

			return builder.Length == 0 ? String.Empty : builder.ToString();
		}



		public static Byte[] GetBytesFromHexString(this String hexString)

		{

			Debug.Assert(hexString != null);

			// This check runs only in debug builds; in a release build an odd length makes the
			// final Substring(i, 2) throw ArgumentOutOfRangeException.
			Debug.Assert(hexString.Length % 2 == 0);



			var byteList = new List<Byte>();



			// Take two chars each iteration

			for (var i = 0; i < hexString.Length; i += 2)

			{

				string twoCharPair = hexString.Substring(i, 2);

				// Accepts either letter case; a non-hex pair such as "zz" throws FormatException.
				byte curByte = Convert.ToByte(twoCharPair, 16);

				byteList.Add(curByte);

			}



			return byteList.ToArray();

		}

		#endregion
	}
}
