// Stand-in for Syncfusion.Tools.Wpf (not served here): the list controls of the editors and
// wizards, plain WPF ComboBox and ListBox.
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls;

public class ComboBoxAdv : ComboBox
{
}

public class CheckListBox : ListBox
{
}
