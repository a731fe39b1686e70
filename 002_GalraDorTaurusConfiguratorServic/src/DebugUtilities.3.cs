/*
 * Writes timestamped debug trace lines tagged with a module prefix, and instances whose module is
 * in a fixed list print nothing. The enabled flag is decided once in the constructor, and each
 * print method checks it before formatting.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
    public class DebugUtilities
    {
        private readonly string _module;
        private readonly string _modulePrefix;
        private readonly bool _enabled;

        /// <summary>
        /// Compared with the module argument only, by exact case-sensitive string equality.
        /// </summary>
        private readonly string[] SUPPRESSED_MODULES = {
            "DirectChannel",
            "IndirectChannel",
            "FTDIAdapter",
            "DongleBLEChannel",
            "BackgroundTaskBase",
        };

        public DebugUtilities(string module, string description = null)
        {
            _module = module;
            _modulePrefix = module;
            // The description is appended after a space, so module "Radio" with description "#2"
            // prints lines starting "Radio #2".
            if (!string.IsNullOrEmpty(description))
                _modulePrefix += " " + description;
            // Only the module name decides suppression, so a description never changes whether
            // output is shown.
            _enabled = !SUPPRESSED_MODULES.Contains(_module);
        }

        /// <summary>
        /// Local time to the millisecond, for example 14:05:09.123.
        /// </summary>
        private string GetTimestampString() => DateTime.Now.ToString("HH:mm:ss.fff");

        public void PrintInfo(string msg)
        {
            // Debug.Assert and Debug.WriteLine take effect only in builds with DEBUG defined.
            Debug.Assert(msg != null);
            if (_enabled) {
                Debug.WriteLine(_modulePrefix + " " + GetTimestampString() + " " + msg);
            }
        }

        public void PrintError(string msg)
        {
            Debug.Assert(msg != null);
            if (_enabled) {
                Debug.WriteLine(_modulePrefix + " " + GetTimestampString() + " !ERROR! " + msg);
            }
        }

        public void PrintPacket(string msg, byte[] packet)
        {
            Debug.Assert(msg != null);
            Debug.Assert(packet != null);
            if (_enabled) {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (byte octet in packet) {
                    // Each byte becomes two uppercase hex digits and a space, and the length
                    // follows in parentheses, so {0x0A, 0xFF} prints "0A FF (2)".
                    string octetStr = octet.ToString("X").PadLeft(2, '0') + " ";
                    stringBuilder.Append(octetStr);
                }
                string lenStr = "(" + packet.Length.ToString() + ")";
                stringBuilder.Append(lenStr);
                Debug.WriteLine(_modulePrefix + " " + DateTime.Now.ToString("HH:mm:ss.fff") + " " + msg + " " + stringBuilder.ToString());
            }
        }
    }
}
