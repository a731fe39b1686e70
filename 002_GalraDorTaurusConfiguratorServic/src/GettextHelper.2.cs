/*
 * Exposes the "Services" catalog from the shared localization helper, so this assembly looks up
 * its strings there.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services
{
    internal static class GettextHelper
    {
        public static ICatalog Catalog
        {
            get
            {
                return (GalraDor.TaurusConfigurator.Localization.GettextHelper.Catalogs["Services"]);
            }
        }

        /// <summary>
        /// Translates the text in the Services catalog and fills in its arguments.
        /// </summary>
        public static string GetCatalogString(this string text) => Catalog.GetString(text);

        public static string GetCatalogStringEx(this string text, params object[] args) => Catalog.GetString(text, args);
    }
}
