/*
 * Exposes the translated labels "High", "Medium", "Low", "Primary" and "Secondary" as static
 * properties. Each read calls Catalog.GetString again rather than caching, so the text comes from
 * whatever catalog is active at the time of the read.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor
{
    public static class DevicePropertiesEditorHelper
    {
        public static string String_High => Catalog.GetString("High");

        public static string String_Medium => Catalog.GetString("Medium");

        public static string String_Low => Catalog.GetString("Low");

        public static string String_Primary => Catalog.GetString("Primary");

        public static string String_Secondary => Catalog.GetString("Secondary");
    }
}
