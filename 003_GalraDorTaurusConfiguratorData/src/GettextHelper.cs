/*
 * Returns the shared translation catalog registered under the "Data" key, for this assembly's
 * user-facing text.
 */
using GalraDor.TaurusConfigurator.Localization;
using GetText;

namespace GalraDor.TaurusConfigurator.Data
{
	/// <summary>
	/// Provides helper methods to access GetText
	/// </summary>
	class GettextHelper
	{
		public static ICatalog Catalog => Localization.GettextHelper.Catalogs["Data"];
	}
}
