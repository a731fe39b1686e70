using GetText;

namespace GalraDor.TaurusConfigurator.Services
{
	/// <summary>
	/// Helper for Gettext translation.
	/// </summary>
	class GettextHelper
	{
		/// <summary>
		/// Gets the Gettext catalog for the current module.
		/// </summary>
		public static ICatalog Catalog { get { return GalraDor.TaurusConfigurator.Localization.GettextHelper.Catalogs["Services"]; } }
	}
}
