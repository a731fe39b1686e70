namespace GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary
{
    /// <summary>
    /// Represents the identifiers of all known device dictionary registers specific for the FireDetector device type.
    /// </summary>
    public enum ChildDeviceDictionaryRegister_FireDetector : byte
    {
        // DEVICE CONFIGURATION
        /// <summary>
        /// Optical channel configuration mask.
        /// </summary>
        ROM_FireDetector_OpticalChannel = 0x30,

        /// <summary>
        /// Ambient channel - Thermal(OR), Thermal(RoR) or CO configuration mask.
        /// </summary>
        ROM_FireDetector_ThermalChannel = 0x31,

        /// <summary>
        /// CO channel configuration mask.
        /// </summary>
        ROM_FireDetector_COChannel = 0x32,

        // IDC SPECIFICS
        /// <summary>
        /// Fire detector specific error states flags.
        /// </summary>
        RAM_FireDetector_ErrorFlags = 0xE0,

        /// <summary>
        /// The optical standardized value.
        /// </summary>
        RAM_FireDetector_OpticalStandardValue = 0xE1,        

        /// <summary>
        /// The thermal standardized value.
        /// </summary>
        RAM_FireDetector_ThermalStandardValue = 0xE2,

        /// <summary>
        /// The rise of rise thermal standardized value, if supported.
        /// </summary>
        RAM_FireDetector_RORStandardValue = 0xE3,

        /// <summary>
        /// The front raw optical value.
        /// </summary>
        RAM_FireDetector_FrontOpticalRAWValue = 0xE4,

        /// <summary>
        /// The back raw optical value.
        /// </summary>
        RAM_FireDetector_BackOpticalRAWValue = 0xE5,

        /// <summary>
        /// The CO sensor value, if supported.
        /// </summary>
        RAM_FireDetector_COValue = 0xE6,

        /// <summary>
        /// The visual contamination value.
        /// </summary>
        RAM_FireDetector_ContaminationValue = 0xE7,

        /// <summary>
        /// The optical filtered value.
        /// </summary>
        RAM_FireDetector_OpticalFilteredValue = 0xE8,

        /// <summary>
        /// The final thermal value.
        /// </summary>
        RAM_FireDetector_ThermalValue = 0xE9,
    }
}
