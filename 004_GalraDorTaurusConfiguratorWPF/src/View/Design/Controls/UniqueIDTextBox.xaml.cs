using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls;

/// <summary>
///     Interactielogica voor UniqueIDTextBox.xaml
/// </summary>
public partial class UniqueIDTextBox
{
    public UniqueIDTextBox()
    {
        InitializeComponent();
    }

    private void UniqueIDTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // A barcode is swapped for its plain unique ID. The assignment raises TextChanged
            // again, so the plain ID must not itself parse as a barcode.
            var data = BarcodeData.FromString(OEMVariant.SolvoTor, textBox.Text);
            if (data != null)
            {
                //Delibaretly decided not to throw the event after update when changing between single text and barcode in de UI.
                textBox.Text = UniqueIDHelper.ToString(data.UniqueID);
            }
        }
    }

    /// <summary>
    /// Each time the box gets focus, it turns read-only once the bound device already has a valid
    /// UniqueID.
    /// </summary>
    private void UniqueIDTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox && textBox.DataContext is IDeviceProperties properties)
        {
            textBox.IsReadOnly = UniqueIDHelper.IsValidUniqueID(properties.UniqueID);
        }
    }
}
