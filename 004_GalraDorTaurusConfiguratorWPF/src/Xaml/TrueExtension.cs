/*
 * XAML markup extension that always supplies the Boolean value true.
 */
using System.Windows.Markup;

namespace GalraDor.TaurusConfigurator.WPF.Xaml
{
    public class TrueExtension : MarkupExtension
    {
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return true;
        }
    }
}
