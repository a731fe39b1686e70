/*
 * Builds a readable Windows name and version from the registry, while subclasses supply the target
 * name and version through the abstract method. GetCurrentNameAndVersion opens the native registry
 * view when needed and reads the product name. When the registry's major version is 10, it appends
 * the release and build numbers using a localized format string. The struct and the ntdll import
 * describe the native version record that RtlGetVersion fills.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

using Microsoft.Win32;

namespace GalraDor.TaurusConfigurator.Services
{
    /// <summary>
    /// Platform info service.
    /// </summary>
    public abstract class PlatformInfoServiceBase : IPlatformInfoService
    {
        /// <summary>
        /// The os version info ex.
        /// </summary>
        internal struct OSVERSIONINFOEX
        {
            /// <summary>
            /// The os version info size.
            /// </summary>
            internal int OSVersionInfoSize;

            /// <summary>
            /// The major version.
            /// </summary>
            internal int MajorVersion;

            /// <summary>
            /// The minor version.
            /// </summary>
            internal int MinorVersion;

            /// <summary>
            /// The build number.
            /// </summary>
            internal int BuildNumber;

            /// <summary>
            /// The platform id.
            /// </summary>
            internal int PlatformId;

            /// <summary>
            /// The csd version.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string CSDVersion;

            /// <summary>
            /// The service pack major.
            /// </summary>
            internal ushort ServicePackMajor;

            /// <summary>
            /// The service pack minor.
            /// </summary>
            internal ushort ServicePackMinor;

            /// <summary>
            /// The suite mask.
            /// </summary>
            internal short SuiteMask;

            /// <summary>
            /// The product type.
            /// </summary>
            internal byte ProductType;

            /// <summary>
            /// The reserved.
            /// </summary>
            internal byte Reserved;
        }

        /// <summary>
        /// The rtl get version.
        /// </summary>
        /// <param name="versionInfo">
        /// The version info.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [DllImport("ntdll.dll", EntryPoint = "RtlGetVersion", CharSet = CharSet.Unicode, SetLastError = true), SecurityCritical]
        internal static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

        /// <summary>
        /// The get target name and version.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public abstract string GetTargetNameAndVersion();

        /// <summary>
        /// The get current name and version.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetCurrentNameAndVersion()
        {
            StringBuilder sb = new StringBuilder();

            RegistryKey localMachineKey;
            if (Environment.Is64BitOperatingSystem && (!Environment.Is64BitProcess))
            {
                // When using a 32-bit process on a 64-bit system, we need to target the 64-bit registry with a dedicated API
                localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                // The default view matches the process bitness, which is already the native view
                // for a 64-bit process or on a 32-bit system.
                localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            }

            // The key is opened read-only, because the values are only read.
            using (localMachineKey)
            using (RegistryKey windowsHardwareKey = localMachineKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false))
            {
            // ProductName starts the result, for example "Windows 10 Pro".
            string productName = (string)windowsHardwareKey.GetValue("ProductName");
            sb.Append(productName);

            // Retrieve precise version info
            // We check for Windows 10 because the way to retrieve the version into the registry changed with Windows 10
            var versionMajorValue = windowsHardwareKey.GetValue("CurrentMajorVersionNumber");
            // When the value is absent, GetValue returns null and Convert.ToInt32 yields 0, so
            // only the product name is returned.
            int versionMajor = Convert.ToInt32(versionMajorValue);
            if (versionMajor == 10)
            {
                // ReleaseId is stored as a string, while CurrentBuildNumber is read as an object
                // and converted to an int below.
                string releaseIdString = (string)windowsHardwareKey.GetValue("ReleaseId");
                var releaseIdValue = windowsHardwareKey.GetValue("CurrentBuildNumber");
                int releaseIdInt = Convert.ToInt32(releaseIdValue);
                // The format string goes through the Services catalog, so a translation may
                // reorder or reword it. Untranslated, it gives "Windows 10 Pro, Version 1909 (OS
                // Build 18363)" for those registry values.
                sb.Append(GettextHelper.Catalog.GetString(", Version {0} (OS Build {1})", releaseIdString, releaseIdInt));
            }
            }

            // The result is either the bare product name or the product name followed by the
            // version suffix.
            return (sb.ToString());
        }
    }
}
