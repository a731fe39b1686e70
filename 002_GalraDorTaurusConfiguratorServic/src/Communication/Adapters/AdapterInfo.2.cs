using System;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    /// <summary>
    /// Description of one found or constructed adapter. Moniker is what the link is opened with,
    /// and UniqueID is the terminal's own identifier.
    /// </summary>
    public class AdapterInfo
    {
        #region Public properties

        public AdapterType AdapterType { get; set; }

        public DeviceIdentifier DeviceIdentifier { get; set; }

        public String Description { get; set; }

        public String FirmwareVersion { get; set; }
        
        //Provides a mechanism for clients to connect to a specific instance of a connection type.
        public String Moniker { get; set; }

        public String UniqueID { get; set; }

        #endregion
    }
}
