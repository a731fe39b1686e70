/*
 * Serializable description of one discovered adapter: interface kind, the serial number used to
 * open it (Moniker), display text, device identifier, unique id and firmware version. Value
 * equality covers every field except Description, and GetHashCode mixes the same five fields so
 * that equal records always hash alike.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    [Serializable]
    public class AdapterInfo
    {
        #region Data Members

        /// <summary>
        /// Seed and multiplier for the hash mix; the multiplications overflow and wrap silently in
        /// the default unchecked context.
        /// </summary>
        protected const int BASE_HASHCODE = -2143182067;
        protected const int PROPERTY_HASHCODE = -1521134295;

        #endregion

        #region Properties

        public AdapterType AdapterType { get; set; }
        public string Moniker { get; set; }
        public string Description { get; set; }
        public DeviceIdentifier DeviceIdentifier { get; set; }
        public string UniqueID { get; set; }
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Get the UniqueId with the FW: e.g. "SN:0C3BF2 (FW 1.1.21)"
        /// </summary>
        public string UniqueIDWithFirmwareVersion
        { get { return UniqueID + " (FW " + FirmwareVersion + ")"; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults describe a partial record: an Unknown identifier, empty strings and firmware
        /// "0.0.0".
        /// </summary>
        public AdapterInfo()
        {
            AdapterType = AdapterType.None;
            Moniker = string.Empty;
            Description = string.Empty;
            DeviceIdentifier = DeviceIdentifier.Unknown;
            UniqueID = string.Empty;
            FirmwareVersion = "0.0.0";
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// True while the device identifier is still Unknown, as it is after the default
        /// constructor.
        /// </summary>
        public bool IsPartial
        {
            get { return  DeviceIdentifier == DeviceIdentifier.Unknown; }
        }
        /// <summary>
        /// Description is left out, so two records of one device that differ only in description
        /// are equal. UniqueID and FirmwareVersion must be non-null on this instance, because
        /// Equals is called on them directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            AdapterInfo adapterInfoInput = obj as AdapterInfo;
            if (adapterInfoInput == null)
                return false;

            return AdapterType == adapterInfoInput.AdapterType &&
                   Moniker == adapterInfoInput.Moniker &&
                   DeviceIdentifier == adapterInfoInput.DeviceIdentifier &&
                   UniqueID.Equals(adapterInfoInput.UniqueID) &&
                   FirmwareVersion.Equals(adapterInfoInput.FirmwareVersion);

        }

        public override int GetHashCode()
        {
            // Each step multiplies the running hash and adds one field's hash; EqualityComparer
            // yields 0 for a null string instead of throwing.
            var hashCode = BASE_HASHCODE;
            hashCode = hashCode * PROPERTY_HASHCODE + EqualityComparer<AdapterType>.Default.GetHashCode(AdapterType);
            hashCode = hashCode * PROPERTY_HASHCODE + EqualityComparer<string>.Default.GetHashCode(Moniker);
            hashCode = hashCode * PROPERTY_HASHCODE + EqualityComparer<DeviceIdentifier>.Default.GetHashCode(DeviceIdentifier);
            hashCode = hashCode * PROPERTY_HASHCODE + EqualityComparer<string>.Default.GetHashCode(UniqueID);
            hashCode = hashCode * PROPERTY_HASHCODE + EqualityComparer<string>.Default.GetHashCode(FirmwareVersion);

            return hashCode;
        }

        #endregion
    }
}
