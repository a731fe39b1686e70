/*
 * Returns the translation catalog stored under the key "Services".
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services
{
    internal class GettextHelper
    {
        public static ICatalog Catalog => Localization.GettextHelper.Catalogs[nameof(Services)];
    }
}
