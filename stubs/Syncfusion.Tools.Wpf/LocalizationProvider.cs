// Stand-in for Syncfusion.Tools.Wpf's localization markup extension (not served here). It looks the
// key up in the application's resources; there are no Syncfusion string tables here, so a key
// that no resource names shows as itself.
using System;
using System.Windows;
using System.Windows.Markup;

namespace Syncfusion.Localization;

public class LocalizationProvider : MarkupExtension
{
    public string Key { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return Application.Current?.TryFindResource(Key) as string ?? Key;
    }
}
