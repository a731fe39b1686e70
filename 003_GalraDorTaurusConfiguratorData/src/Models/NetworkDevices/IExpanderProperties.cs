/*
 * Network-device properties plus a settable supervision period and link fault timeout, each one
 * byte, so 0 to 255.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IExpanderProperties : INetworkDeviceProperties
    {
        #region Properties

        byte SupervisionPeriod { get; set; }
        byte LinkFaultTimeout { get; set; }

        #endregion
    }
}
