/*
 * Turns a frequency band into the MHz figure shown to users, optionally followed by the unit. Only
 * four bands have a figure; every other value gives the same fallback text.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="FrequencyBand"/>
    /// </summary>
    public static class FrequencyBandHelper
    {
        /// <summary>
        /// Retrieve a string representation of a <see cref="FrequencyBand"/> instance
        /// </summary>
        /// <param name="frequencyBand">The <see cref="FrequencyBand"/> instance</param>
        /// <param name="appendMeasureUnit">If <see langword="true"/> append the corresponding measure unit</param>
        /// <returns>The <see langword="string"/> representation of the instance</returns>
        public static string GetString(this FrequencyBand frequencyBand, bool appendMeasureUnit = false)
        {
            string result;
            // Example: ISM_915_MHz with appendMeasureUnit true gives "915 MHz", and with false
            // just "915".
            switch (frequencyBand)
            {
                case FrequencyBand.ISM_868_MHz:
                    result = "868";
                    break;
                case FrequencyBand.ISM_915_MHz:
                    result = "915";
                    break;
                case FrequencyBand.ISM_865_MHz:
                    result = "865";
                    break;
                case FrequencyBand.ISM_434_MHz:
                    result = "434";
                    break;
                default:
                    // Unknown bands return "Invalid" at once, bypassing the unit step, so the text
                    // never carries " MHz". Neither the figures nor this fallback go through
                    // Translate.
                    return "Invalid";
            }
            if (appendMeasureUnit)
                result += " MHz";
            return result;
        }
    }
}
