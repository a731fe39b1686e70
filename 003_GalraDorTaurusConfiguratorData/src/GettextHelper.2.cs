/*
 * Gives this assembly's code three gettext catalogs, each looked up by key in the shared
 * localization catalog table on every access. It also adds a string extension that translates
 * through the "Data" catalog.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Data
{
    internal class GettextHelper
    {
        public static ICatalog Catalog {
            get => Localization.GettextHelper.Catalogs["Data"];
        }

        public static ICatalog Devices {
            get => Localization.GettextHelper.Catalogs["Data_Devices"];
        }

        public static ICatalog Events {
            get => Localization.GettextHelper.Catalogs["Data_Events"];
        }
    }

    internal static class GettextExtensions
    {
        /// <summary>
        /// Looks the text up in the Data catalog.
        /// </summary>
        public static string Translate(this string msgid) => GettextHelper.Catalog.GetString(msgid);
    }
}
