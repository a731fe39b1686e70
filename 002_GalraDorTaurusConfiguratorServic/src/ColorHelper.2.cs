/*
 * Extension method that formats a Color as "#AARRGGBB", with alpha first and two uppercase hex
 * digits per channel.
 */
using System.Drawing;
using System.Globalization;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
    internal static class ColorHelper
    {
        public static string ToHexString(this Color color)
        {
            StringBuilder sb = new StringBuilder("#");

            // The "X" format gives one or two digits per byte, so PadLeft keeps each channel two
            // wide. Opaque red (255,255,0,0) gives "#FFFF0000".
            sb.Append(color.A.ToString("X", CultureInfo.CurrentCulture).ToUpper(CultureInfo.CurrentCulture).PadLeft(2, '0'));
            sb.Append(color.R.ToString("X", CultureInfo.CurrentCulture).ToUpper(CultureInfo.CurrentCulture).PadLeft(2, '0'));
            sb.Append(color.G.ToString("X", CultureInfo.CurrentCulture).ToUpper(CultureInfo.CurrentCulture).PadLeft(2, '0'));
            sb.Append(color.B.ToString("X", CultureInfo.CurrentCulture).ToUpper(CultureInfo.CurrentCulture).PadLeft(2, '0'));

            return (sb.ToString());
        }
    }
}
