namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    using System;
    using System.Collections.Generic;
    using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

    /// <summary>
    /// Holds information about the communication adapter.
    /// </summary>
    [Serializable]
    public class AdapterInfo
    {
        /// <summary>
        /// Seed and multiplier for GetHashCode; changing them changes every hash but not equality,
        /// so keep them unchanged only if hashes are persisted or compared across builds.
        /// </summary>
        protected const int BASE_HASHCODE = -2143182067;
        protected const int PROPERTY_HASHCODE = -1521134295;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdapterInfo"/> class.
        /// </summary>
        public AdapterInfo()
        {
            // Defaults keep every string non-null, which Equals relies on when it calls
            // UniqueID.Equals and FirmwareVersion.Equals.
            this.AdapterType = AdapterType.None;
            Moniker = string.Empty;
            Description = string.Empty;
            DeviceIdentifier = DeviceIdentifier.Unknown;
            UniqueID = string.Empty;
            FirmwareVersion = "0.0.0";
        }

        /// <summary>
        /// Gets or sets the type of the adapter.
        /// </summary>
        public AdapterType AdapterType { get; set; }

        /// <summary>
        /// Gets or sets the moniker.
        /// </summary>
        /// <value>The moniker.</value>
        public string Moniker { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        public DeviceIdentifier DeviceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        public string UniqueID { get; set; }
        
        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets the unique ID with firmware version.
        /// </summary>
        public string UniqueIDWithFirmwareVersion => UniqueID + " (FW " + FirmwareVersion + ")";

        /// <summary>
        /// Gets a value indicating whether this instance has partial adapter info.
        /// </summary>
        public bool IsPartial => DeviceIdentifier == DeviceIdentifier.Unknown;

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var item = obj as AdapterInfo;

            if (item == null)
            {
                return false;
            }
            
            // Description is left out of equality, so two adapters differing only in description
            // compare equal; GetHashCode must leave it out as well.
            return this.AdapterType == item.AdapterType 
                && Moniker == item.Moniker 
                && DeviceIdentifier == item.DeviceIdentifier
                && UniqueID.Equals(item.UniqueID)
                && FirmwareVersion.Equals(item.FirmwareVersion);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hash combines the same five properties that Equals compares, so equal instances
            // always hash alike. Overflow wraps silently in an unchecked context.
            int hashCode = BASE_HASHCODE;

            hashCode = (hashCode * PROPERTY_HASHCODE) + EqualityComparer<AdapterType>.Default.GetHashCode(this.AdapterType);
            hashCode = (hashCode * PROPERTY_HASHCODE) + EqualityComparer<string>.Default.GetHashCode(Moniker);
            hashCode = (hashCode * PROPERTY_HASHCODE) + EqualityComparer<DeviceIdentifier>.Default.GetHashCode(DeviceIdentifier);
            hashCode = (hashCode * PROPERTY_HASHCODE) + EqualityComparer<string>.Default.GetHashCode(UniqueID);
            hashCode = (hashCode * PROPERTY_HASHCODE) + EqualityComparer<string>.Default.GetHashCode(FirmwareVersion);

            return hashCode;
        }
    }
}
