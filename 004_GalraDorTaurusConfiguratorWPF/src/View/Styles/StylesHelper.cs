/*
 * Gives label text from the translation catalog for use in styles and bindings.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Styles
{
    public static class StylesHelper
    {
        public static string String_System
        {
            get => Catalog.GetString("System:");
        }

        public static string String_Device
        {
            get => Catalog.GetString("Device:");
        }

        public static string String_UniqueID
        {
            get => Catalog.GetString("Unique ID:");
        }

        public static string String_Floor
        {
            // The trailing space is part of the lookup key, unlike the other labels.
            get => Catalog.GetString("Floor: ");
        }
    }
}
