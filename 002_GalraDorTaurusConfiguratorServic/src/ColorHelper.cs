/*
 * Formats a Color as a '#AARRGGBB' hex string through one extension method on
 * System.Drawing.Color.
 */
using System.Drawing;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
	/// <summary>
	/// Extension methods for the Color class
	/// </summary>
	static class ColorHelper
	{
		/// <summary>
		/// Converts a color to its HTML hexadecimal representation, including 
		/// the 'A' (alpha) component.
		/// </summary>
		/// <param name="color">The input color</param>
		/// <returns>The input color as a string formatted as '#AARRGGBB'</returns>
		public static string ToHexString(this Color color)
		{
			StringBuilder sb=new StringBuilder("#");
			// PadLeft keeps every channel two digits wide: A=255, R=0, G=128, B=10 gives
			// "#FF00800A" rather than "#FF0800A".
			sb.Append(color.A.ToString("X").PadLeft(2, '0'));
			sb.Append(color.R.ToString("X").PadLeft(2, '0'));
			sb.Append(color.G.ToString("X").PadLeft(2, '0'));
			sb.Append(color.B.ToString("X").PadLeft(2, '0'));
			return sb.ToString();
		}
	}
}
