// Stand-in for Syncfusion.Shared.WPF's up-down box (not served here): the numeric text box, whose
// Value (a bindable double?) follows the typed text and shows in it.
namespace Syncfusion.Windows.Shared;

public class UpDown : DoubleTextBox
{
}
