/*
 * Maps a frequency band to its megahertz figure as text, optionally followed by " MHz", and yields
 * "Invalid" for any band without a case.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public static class FrequencyBandHelper
	{
		public static string GetString(this FrequencyBand frequencyBand, bool appendMeasureUnit = false)
		{
			string frequency;

			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					frequency = "868";
					break;

				case FrequencyBand.ISM_915_MHz:
					frequency = "915";
					break;

				case FrequencyBand.ISM_865_MHz:
					frequency = "865";
					break;

				case FrequencyBand.ISM_434_MHz:
					frequency = "434";
					break;

				default:
					// Returns early, so an unknown band never gets the unit appended, even when
					// asked.
					return "Invalid";
			}

			if (appendMeasureUnit)
				frequency += " MHz";

			return frequency;
		}
	}
}
