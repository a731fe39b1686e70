using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalraDor.TaurusConfigurator.Services
{
    public static class DriversHelper
    {
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Reports installed only if both driver files exist and the D2XX library loads; a missing
        /// file skips the load attempt.
        /// </summary>
        private static bool IsFTDIDriverInstalled_FromLibrary()
        {
            bool isInstalled = true;

            // Get path of system directory
            var systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System);

            // Driver file 1 (that is not required to load the library)
            var driverPath = Path.Combine(systemDir, "drivers", "FTSER2K.SYS");
            if (!File.Exists(driverPath))
                isInstalled = false;

            // Driver file 2 (that is not required to load the library)
            driverPath = Path.Combine(systemDir, "FTSERUI2.DLL");
            if (!File.Exists(driverPath))
                isInstalled = false;

            // Only try to load the library if the driver files could be found
            if (isInstalled) {
                IntPtr hModule;

                // Load the 32 or 64 bit version of the library
                if (Environment.Is64BitProcess)
                    hModule = LoadLibrary("x64\\FTD2XX64.DLL");
                else
                    hModule = LoadLibrary("x86\\FTD2XX.DLL");

                // A zero handle means the library could not be found or loaded.
                if (hModule == IntPtr.Zero) {
                    isInstalled = false;
                }
            }

            return isInstalled;
        }

        private static bool IsFTDIDriverInstalled_FromFileSystem()
        {
            var systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System);

            // Driver library file
            var driverPath = Path.Combine(systemDir, "FTD2XX.DLL");
            return File.Exists(driverPath);
        }

        public static bool IsFTDIDriverInstalled()
        {
            // The result depends only on the library-based check.
            return IsFTDIDriverInstalled_FromLibrary();
        }
    }
}
