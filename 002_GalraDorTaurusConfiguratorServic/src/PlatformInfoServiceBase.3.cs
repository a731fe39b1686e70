/*
 * Builds a readable description of the running Windows version from the OSVersionExtension
 * library. A switch turns the detected OS into a name with edition and bitness words and marks
 * some releases as unsupported. A localized suffix then adds the display version and build number.
 * Subclasses supply only the fixed target description through GetTargetNameAndVersion.
 */
using OSVersionExtension;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
    public abstract class PlatformInfoServiceBase : IPlatformInfoService
    {
        /// <summary>
        /// Subclasses implement this to describe the platform the app targets, as opposed to the OS
        /// detected by GetCurrentNameAndVersion.
        /// </summary>
        public abstract string GetTargetNameAndVersion();

        #region open-source code borrowed from Simple OS Version Helper for .Net

        /// <summary>
        /// Gets the current OS name and version from operating system, e.g.:
        /// Windows 10 Pro 64-bit (Version 21H2, OS Build 19044.1645)
        /// </summary>
        /// <returns>string with OS name and version</returns>
        public string GetCurrentNameAndVersion()
        {
            var sb = new StringBuilder();

            // OS name
            var os = OSVersion.GetOperatingSystem();
            // Workstation versus server and OS bitness decide the edition word and the " 64-bit"
            // word in the switch.
            var isWorkstation = OSVersion.IsWorkstation;
            var is64 = OSVersion.Is64BitOperatingSystem;

            // Only cases that set this to false get the " (unsupported)" suffix. Windows 10 and
            // 11, Server 2016 through 2025, and the unknown case keep it true.
            var osSupported = true; // TauREX only supported on Win 10.
            switch (os) {
                case OperatingSystem.Windows2000:
                    sb.Append("Windows 2000");
                    // Windows 2000 adds " Professional" only on a workstation and nothing
                    // otherwise.
                    if (isWorkstation) sb.Append(" Professional");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsXP:
                    sb.Append("Windows XP");
                    // XP uses " Professional" for a workstation and " Home" otherwise, and never
                    // shows bitness.
                    if (isWorkstation) sb.Append(" Professional");
                    else sb.Append(" Home");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2003:
                    sb.Append("Windows Server 2003");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2003R2:
                    sb.Append("Windows Server 2003 R2");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsXPProfessionalx64:
                    sb.Append("Windows XP Professional x64 Edition");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsHomeServer:
                    sb.Append("Windows Home Server");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsVista:
                    sb.Append("Windows Vista");
                    // Vista uses " Business" rather than " Professional" for a workstation.
                    if (isWorkstation) sb.Append(" Business");
                    else sb.Append(" Home");
                    if (is64) sb.Append(" 64-bit");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2008:
                    sb.Append("Windows Server 2008");
                    if (is64) sb.Append(" 64-bit");
                    osSupported = false;
                    break;

                case OperatingSystem.Windows7:
                    sb.Append("Windows 7");
                    if (isWorkstation) sb.Append(" Professional");
                    else sb.Append(" Home");
                    if (is64) sb.Append(" 64-bit");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2008R2:
                    sb.Append("Windows Server 2008 R2");
                    osSupported = false;
                    break;

                case OperatingSystem.Windows8:
                    sb.Append("Windows 8");
                    // Windows 8 and 8.1 add " Pro" only on a workstation, with no " Home"
                    // fallback.
                    if (isWorkstation) sb.Append(" Pro");
                    if (is64) sb.Append(" 64-bit");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2012:
                    sb.Append("Windows Server 2012");
                    osSupported = false;
                    break;

                case OperatingSystem.Windows81:
                    sb.Append("Windows 8.1");
                    if (isWorkstation) sb.Append(" Pro");
                    if (is64) sb.Append(" 64-bit");
                    osSupported = false;
                    break;

                case OperatingSystem.WindowsServer2012R2:
                    sb.Append("Windows Server 2012 R2");
                    osSupported = false;
                    break;

                // A 64-bit workstation gives "Windows 10 Pro 64-bit" with no suffix; a 32-bit
                // non-workstation gives "Windows 10 Home".
                case OperatingSystem.Windows10:
                    sb.Append("Windows 10");
                    if (isWorkstation) sb.Append(" Pro");
                    else sb.Append(" Home");
                    if (is64) sb.Append(" 64-bit");
                    break;

                case OperatingSystem.WindowsServer2016:
                    sb.Append("Windows Server 2016");
                    break;

                case OperatingSystem.WindowsServer2019:
                    sb.Append("Windows Server 2019");
                    break;

                case OperatingSystem.WindowsServer2022:
                    sb.Append("Windows Server 2022");
                    break;

                // Windows 11 never gets the " 64-bit" word.
                case OperatingSystem.Windows11:
                    sb.Append("Windows 11");
                    if (isWorkstation) sb.Append(" Pro");
                    else sb.Append(" Home");
                    break;

                case OperatingSystem.WindowsServer2025:
                    sb.Append("Windows Server 2025");
                    break;

                // Anything unrecognized shows as "Unknown OS" and, because the flag stays true,
                // without the unsupported suffix.
                case OperatingSystem.OtherOSes:
                default:
                    sb.Append("Unknown OS");
                    break;
            }
            // For example, 64-bit Windows 7 on a workstation reads "Windows 7 Professional 64-bit
            // (unsupported)".
            if (!osSupported) sb.Append(" (unsupported)");

            // OS version, release and build
            var win10Prop = OSVersion.MajorVersion10Properties();
            // A null properties object and a null DisplayVersion both fall back to "?".
            var release = win10Prop?.DisplayVersion ?? "?";  // e.g.: "22H2"
            var osVi = OSVersion.GetOSVersion();
            // The build number comes from GetOSVersion, separately from the release text.
            var build = osVi.Version.Build.ToString(); // e.g.: "19045"
            // The format text is looked up in the catalog before formatting, so a translation must
            // keep {0} for the release and {1} for the build. Untranslated, a full result reads
            // "Windows 10 Pro 64-bit, Version 22H2 (OS Build 19045)".
            sb.Append(GettextHelper.Catalog.GetString(", Version {0} (OS Build {1})", new[] { release, build }));

            return sb.ToString();
        }
        #endregion
    }
}
