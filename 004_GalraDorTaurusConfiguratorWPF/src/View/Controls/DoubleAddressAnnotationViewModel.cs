/*
 * Extends the Syncfusion annotation editor view model with one settable Highlight value.
 */
using Syncfusion.UI.Xaml.Diagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public class DoubleAddressAnnotationViewModel : AnnotationEditorViewModel
{
    public Highlight Highlight { get; set; }
}
