// Stand-in for Syncfusion.Licensing (Syncfusion's licence registration), which NuGet does not serve
// here. It takes the key that App registers; no stand-in reads it and none checks a licence.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    public static void RegisterLicense(string licenseKey)
    {
    }
}
