/*
 * XAML markup extension that always supplies the Boolean value false.
 */
using System.Windows.Markup;

namespace GalraDor.TaurusConfigurator.WPF.Xaml
{
    public class FalseExtension : MarkupExtension
    {
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return false;
        }
    }
}
