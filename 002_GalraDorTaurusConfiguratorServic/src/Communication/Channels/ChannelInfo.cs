/*
 * Extends adapter metadata with the channel type used to reach a device. That type is part of
 * equality and hashing, so two entries for the same adapter on different channel types stay
 * distinct.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    [System.Serializable]
    public class ChannelInfo : AdapterInfo
    {
        #region Public properties
        public ChannelType ChannelType { get; set; }
        #endregion
        #region Constructors
        public ChannelInfo() : base()
        {
            ChannelType = ChannelType.None;
        }
        /// <summary>
        /// Copies the six adapter fields, and ChannelType stays None from the chained constructor.
        /// The null check is a debug-only assertion.
        /// </summary>
        public ChannelInfo(AdapterInfo adapterInfo) : this()
        {
            System.Diagnostics.Debug.Assert(adapterInfo != null);
            this.AdapterType = adapterInfo.AdapterType;
            this.Moniker = adapterInfo.Moniker;
            this.Description = adapterInfo.Description;
            this.DeviceIdentifier = adapterInfo.DeviceIdentifier;
            this.UniqueID = adapterInfo.UniqueID;
            this.FirmwareVersion = adapterInfo.FirmwareVersion;
        }
        #endregion
        #region IEquatable
        public override bool Equals(object obj)
        {
            var item = obj as ChannelInfo;

            if (item == null)
                return false;
            if (!base.Equals(item))
                return false;
            if (this.ChannelType != item.ChannelType)
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            // Folds ChannelType into the inherited hash using PROPERTY_HASHCODE, a multiplier not
            // declared in this class. Overflow wraps in C#'s default unchecked context.
            hash = hash * PROPERTY_HASHCODE + EqualityComparer<ChannelType>.Default.GetHashCode(this.ChannelType);
            return hash;
        }
        #endregion

    }
}
