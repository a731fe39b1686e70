/*
 * Formats a Color as #AARRGGBB with alpha first, each channel padded to two uppercase hex digits;
 * opaque red gives #FFFF0000.
 */
using System.Drawing;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
    static class ColorHelper
    {
        public static string ToHexString(this Color color)
        {
            var hex = new StringBuilder("#");

            hex.Append(color.A.ToString("X").PadLeft(2, '0'));
            hex.Append(color.R.ToString("X").PadLeft(2, '0'));
            hex.Append(color.G.ToString("X").PadLeft(2, '0'));
            hex.Append(color.B.ToString("X").PadLeft(2, '0'));

            return hex.ToString();
        }
    }
}
