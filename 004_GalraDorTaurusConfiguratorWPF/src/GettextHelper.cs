using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF
{
	/// <summary>
	/// Forwards to the shared Localization helper, so WPF code and other layers read the same
	/// catalogs.
	/// </summary>
	class GettextHelper
	{
        public static GetText.ICatalog Catalog
        {
            get { return TaurusConfigurator.Localization.GettextHelper.Catalogs["GUI"]; }
        }

		public static GetText.ICatalog Devices
        {
			get { return TaurusConfigurator.Localization.GettextHelper.Catalogs["GUI_Devices"]; }
        }

		// this is a shortcut to make it easier to access the list from the UI
		public static List<System.Globalization.CultureInfo> Languages 
		{
			// Same list instance as the Localization helper's, not a copy.
			get { return TaurusConfigurator.Localization.GettextHelper.Languages; }
		}
	}

}
