/*
 * Abstract base for status monitor entries, each naming a virtual table and a row within it; only
 * derived classes can set either value.
 */
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Localization;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public abstract class DeviceStatusMonitorItem
    {
        public VirtualTableID TableID { get; protected set; }
        /// <summary>
        /// The subclass decides how rows are numbered, as NetworkDeviceStatusMonitorItem does from
        /// the expander number.
        /// </summary>
        public ushort RowIndex { get; protected set; }
    }
}
