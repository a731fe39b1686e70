/*
 * Exposes the "Services" catalog from the shared localization helper, so this assembly looks up
 * its strings there.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services
{
    internal class GettextHelper
    {
        public static ICatalog Catalog
        {
            get
            {
                return (GalraDor.TaurusConfigurator.Localization.GettextHelper.Catalogs["Services"]);
            }
        }
    }
}
