// Stand-in for Syncfusion.Licensing (Syncfusion's licence registration), which NuGet does not serve
// here. It keeps the key that App registers; no stand-in reads it and none checks a licence.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    internal static string RegisteredKey { get; private set; }

    public static void RegisterLicense(string licenseKey)
    {
        RegisteredKey = licenseKey;
    }
}
