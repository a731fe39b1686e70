namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    /// <summary>
    /// Child device properties for detectors that have both an optical and a thermal channel.
    /// </summary>
    public interface IMulticriteriaDetectorProperties : IOpticalDetectorProperties, IThermalDetectorProperties
    {
    }
}
