using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls;

/// <summary>
///     Interactielogica voor OtherUniqueIDTextBox.xaml
/// </summary>
public partial class OtherUniqueIDTextBox
{
    public OtherUniqueIDTextBox()
    {
        InitializeComponent();
    }

    private void UniqueIDTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // If the text parses as a barcode, it is replaced with the plain unique ID it
            // contains. Writing Text raises TextChanged again. That pass only stops if the plain
            // ID no longer parses as a barcode.
            var data = BarcodeData.FromString(OEMVariant.SolvoTor, textBox.Text);
            if (data != null)
            {
                //Delibaretly decided not to throw the event after update when changing between single text and barcode in de UI.
                textBox.Text = UniqueIDHelper.ToString(data.UniqueID);
            }
        }
    }

    /// <summary>
    /// Each time the box gets focus, it turns read-only once the view model holds a valid
    /// OtherUniqueID. The lock follows the bound value, not the text in the box.
    /// </summary>
    private void UniqueIDTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox && textBox.DataContext is NetworkDevicePropertiesViewModel properties)
        {
            textBox.IsReadOnly = UniqueIDHelper.IsValidUniqueID(properties.OtherUniqueID);
        }
    }
}
