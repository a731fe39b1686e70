using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.Devices
{
    /// <summary>
    /// Contains metadata for a device type.
    /// </summary>
    public class DeviceRecord
    {
        /// <summary>
        /// Get the device's DeviceIdentifier.
        /// </summary>
        public DeviceIdentifier DeviceIdentifier { get; private set; }

        /// <summary>
        /// Get the device's DeviceType.
        /// </summary>
        public DeviceType DeviceType { get => DeviceIdentifierHelper.GetDeviceType(DeviceIdentifier); }

        /// <summary>
        /// Get the device's DeviceSubtype.
        /// </summary>
        public byte DeviceSubtype { get => DeviceIdentifierHelper.GetDeviceSubtype_Operational(DeviceIdentifier); }

        /// <summary>
        /// Get the device's operational device subtype.
        /// </summary>
        public byte DeviceSubtype_Operational { get => DeviceIdentifierHelper.GetDeviceSubtype_Operational(DeviceIdentifier); }

        /// <summary>
        /// Get the device's link device subtype.
        /// </summary>
        public byte DeviceSubtype_Link() => DeviceIdentifierHelper.GetDeviceSubtype_Link(DeviceIdentifier);

        /// <summary>
        /// Null means no explicit editor type; the register then falls back to the unknown network
        /// or child device editor.
        /// </summary>
        private Type _propertiesEditorControlType = null;

        /// <summary>
        /// Get or set a type which represents a UserControl which can edit the device's properties.<para />
        /// Set to null if implicit type is desired.
        /// </summary>
        /// <exception cref="ArgumentException" />
        public Type PropertiesEditorControlType 
        {
            get => _propertiesEditorControlType;
            set
            {
                // IsSubclassOf is strict, so UserControl itself is rejected; only derived types
                // pass, which keeps the later cast to UserControl valid.
                if (value == null || value.IsSubclassOf(typeof(UserControl)))
                {
                    _propertiesEditorControlType = value;
                }
                else
                {
                    // The stored type is left unchanged when validation fails.
                    throw new ArgumentException("'value' is not a valid UserControl subtype");
                }
            }
        }

        /// <summary>
        /// Null means no explicit info type; the register then falls back to the unknown network or
        /// child device info control.
        /// </summary>
        private Type _infoControlType = null;

        /// <summary>
        /// Get or set a type which represents a UserControl which can display information about the device.<para />
        /// Set to null if implicit type is desired.
        /// </summary>
        /// <exception cref="ArgumentException" />
        public Type InfoControlType
        {
            get => _infoControlType;
            set
            {
                // Same strict subclass check as the editor type, so instances created later always
                // cast to UserControl.
                if (value == null || value.IsSubclassOf(typeof(UserControl)))
                {
                    _infoControlType = value;
                }
                else
                {
                    throw new ArgumentException("'value' is not a valid UserControl subtype");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRecord" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">A DeviceIdentifier value.</param>
        public DeviceRecord(DeviceIdentifier deviceIdentifier)
        {
            // The identifier is fixed here; the type and subtype properties are derived from it on
            // each read.
            DeviceIdentifier = deviceIdentifier;
        }
    }
}
