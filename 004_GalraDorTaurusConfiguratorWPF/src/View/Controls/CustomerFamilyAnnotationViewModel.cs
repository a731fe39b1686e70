/*
 * Subclasses the Syncfusion annotation editor view model without adding members, giving a separate
 * type.
 */
using Syncfusion.UI.Xaml.Diagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public class CustomerFamilyAnnotationViewModel : AnnotationEditorViewModel
{
}
