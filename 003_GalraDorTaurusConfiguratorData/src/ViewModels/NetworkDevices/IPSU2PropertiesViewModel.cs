/*
 * View-model PSU modes for mains fault and battery fault, each a PSUSignalMode;
 * IPSU4PropertiesViewModel repeats both.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public interface IPSU2PropertiesViewModel
    {
        #region Properties

        PSUSignalMode PSUMainsFault { get; set; }
        PSUSignalMode PSUBatteryFault { get; set; }

        #endregion
    }
}
