/*
 * PSU modes for four signals: the two from IPSU2PropertiesViewModel, redeclared rather than
 * inherited, plus battery high impedance and charger fault, matching INetworkDeviceProperties.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public interface IPSU4PropertiesViewModel
    {
        #region Properties

        PSUSignalMode PSUMainsFault { get; set; }
        PSUSignalMode PSUBatteryFault { get; set; }
        PSUSignalMode PSUBatteryHighImpedance { get; set; }
        PSUSignalMode PSUBatteryChargerFault { get; set; }

        #endregion
    }
}
