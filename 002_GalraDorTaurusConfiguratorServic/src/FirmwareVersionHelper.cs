/*
 * Prints firmware versions for display: WITHOUT_LETTER gives the three numbers, as in "1.4.12".
 */
using System;

namespace GalraDor.TaurusConfigurator.Services
{
    public static class FirmwareVersionHelper
    {
        public enum PrintMode
        {
            WITHOUT_LETTER
        }

        public static string ToString(this Version version, PrintMode printMode)
        {
            return version.ToString(3);
        }
    }
}
