// Stand-in for OSVersionExt (not served here): the operating-system facts that
// PlatformInfoServiceBase reports. It asks Windows itself (RtlGetVersion, the registry and
// GetSystemMetrics); on any other system the name is OtherOSes and the version is the runtime's.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace OSVersionExtension;

/// <summary>
/// Reports the operating system by asking Windows directly. GetVersionInfo calls RtlGetVersion with
/// the record size filled in, and GetOSVersion, IsWorkstation and GetOperatingSystem read that
/// record; MajorVersion10Properties reads the release name from the 64-bit registry view.
/// GetOperatingSystem folds major and minor into one number (6.1 gives 61), then splits by product
/// type, suite mask, the server R2 metric and, for 10.0, build number; unlisted versions give
/// OtherOSes. On a system other than Windows, no native call or registry read is made.
/// </summary>
public enum OperatingSystem
{
    Windows2000,
    WindowsXP,
    WindowsServer2003,
    WindowsServer2003R2,
    WindowsXPProfessionalx64,
    WindowsHomeServer,
    WindowsVista,
    WindowsServer2008,
    Windows7,
    WindowsServer2008R2,
    Windows8,
    WindowsServer2012,
    Windows81,
    WindowsServer2012R2,
    Windows10,
    WindowsServer2016,
    WindowsServer2019,
    WindowsServer2022,
    Windows11,
    WindowsServer2025,
    OtherOSes
}

public sealed class OSVersionInfo
{
    internal OSVersionInfo(Version version)
    {
        Version = version;
    }

    public Version Version { get; }
}

public sealed class MajorVersion10Info
{
    internal MajorVersion10Info(string displayVersion)
    {
        DisplayVersion = displayVersion;
    }

    /// <summary>
    /// The release name, such as 22H2; null when Windows does not record it.
    /// </summary>
    public string DisplayVersion { get; }
}

public static class OSVersion
{
    private const byte VER_NT_WORKSTATION = 1;
    private const int VER_SUITE_WH_SERVER = 0x8000;
    private const int SM_SERVERR2 = 89;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct OSVERSIONINFOEX
    {
        public int OSVersionInfoSize;
        public int MajorVersion;
        public int MinorVersion;
        public int BuildNumber;
        public int PlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string CSDVersion;
        public ushort ServicePackMajor;
        public ushort ServicePackMinor;
        public short SuiteMask;
        public byte ProductType;
        public byte Reserved;
    }

    [DllImport("ntdll.dll")]
    private static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

    [DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int index);

    private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

    /// <summary>
    /// Windows' own version record; the runtime's Environment.OSVersion stops at 6.2 for programs
    /// without a compatibility manifest.
    /// </summary>
    private static OSVERSIONINFOEX GetVersionInfo()
    {
        var info = new OSVERSIONINFOEX { OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX)) };
        RtlGetVersion(ref info);
        return info;
    }

    public static bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

    public static bool IsWorkstation => !IsWindows || GetVersionInfo().ProductType == VER_NT_WORKSTATION;

    public static OSVersionInfo GetOSVersion()
    {
        if (!IsWindows)
        {
            return new OSVersionInfo(Environment.OSVersion.Version);
        }

        OSVERSIONINFOEX info = GetVersionInfo();
        return new OSVersionInfo(new Version(info.MajorVersion, info.MinorVersion, info.BuildNumber));
    }

    /// <summary>
    /// Null before Windows 10 and on other systems.
    /// </summary>
    public static MajorVersion10Info MajorVersion10Properties()
    {
        if (!IsWindows || GetVersionInfo().MajorVersion < 10)
        {
            return null;
        }

        using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
        using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
        {
            return new MajorVersion10Info((key?.GetValue("DisplayVersion") ?? key?.GetValue("ReleaseId")) as string);
        }
    }

    public static OperatingSystem GetOperatingSystem()
    {
        if (!IsWindows)
        {
            return OperatingSystem.OtherOSes;
        }

        OSVERSIONINFOEX info = GetVersionInfo();
        bool workstation = info.ProductType == VER_NT_WORKSTATION;
        switch (info.MajorVersion * 10 + info.MinorVersion)
        {
            case 50:
                return OperatingSystem.Windows2000;
            case 51:
                return OperatingSystem.WindowsXP;
            case 52:
                if (workstation && Is64BitOperatingSystem) return OperatingSystem.WindowsXPProfessionalx64;
                if ((info.SuiteMask & VER_SUITE_WH_SERVER) != 0) return OperatingSystem.WindowsHomeServer;
                return GetSystemMetrics(SM_SERVERR2) != 0 ? OperatingSystem.WindowsServer2003R2 : OperatingSystem.WindowsServer2003;
            case 60:
                return workstation ? OperatingSystem.WindowsVista : OperatingSystem.WindowsServer2008;
            case 61:
                return workstation ? OperatingSystem.Windows7 : OperatingSystem.WindowsServer2008R2;
            case 62:
                return workstation ? OperatingSystem.Windows8 : OperatingSystem.WindowsServer2012;
            case 63:
                return workstation ? OperatingSystem.Windows81 : OperatingSystem.WindowsServer2012R2;
            case 100:
                // Windows 11 and the later servers kept version 10.0 and differ by build number.
                if (workstation) return info.BuildNumber >= 22000 ? OperatingSystem.Windows11 : OperatingSystem.Windows10;
                if (info.BuildNumber >= 26100) return OperatingSystem.WindowsServer2025;
                if (info.BuildNumber >= 20348) return OperatingSystem.WindowsServer2022;
                if (info.BuildNumber >= 17763) return OperatingSystem.WindowsServer2019;
                return OperatingSystem.WindowsServer2016;
            default:
                return OperatingSystem.OtherOSes;
        }
    }
}
