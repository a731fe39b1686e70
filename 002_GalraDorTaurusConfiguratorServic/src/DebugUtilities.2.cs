/*
 * Writes debug-output lines that start with a module name and the local time to the millisecond,
 * for info, error and byte-packet messages. Each instance only holds its prefix, which the
 * constructor sets.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
    public class DebugUtilities
    {
        private string _modulePrefix;

        public DebugUtilities(string module)
        {
            // The trailing space separates the module name from the timestamp that each print
            // method appends.
            _modulePrefix = module + " ";
        }

        public void PrintInfo(string msg)
        {
            Debug.WriteLine(_modulePrefix + DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture) + " " + msg);
        }

        public void PrintError(string msg)
        {
            Debug.WriteLine(_modulePrefix + DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture) + " !ERROR! " + msg);
        }

        public void PrintPacket(string msg, byte[] packet)
        {
            StringBuilder sb = new StringBuilder();

            foreach (byte val in packet)
            {
                // Each byte becomes two hex digits and a space, then the count follows. For
                // example, {0x0A, 0xFF} gives "0A FF (2)".
                string hexValue = val.ToString("X", CultureInfo.CurrentCulture).PadLeft(2, '0') + " ";
                sb.Append(hexValue);
            }

            string length = "(" + packet.Length.ToString(CultureInfo.CurrentCulture) + ")";
            sb.Append(length);

            Debug.WriteLine(_modulePrefix + DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture) + " " + msg + " " + sb.ToString());
        }
    }
}
