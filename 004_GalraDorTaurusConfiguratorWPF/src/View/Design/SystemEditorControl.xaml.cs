/*
 * Handles the system editor form: localized captions, the two network channel lists, and the
 * system color. When the SystemEditorViewModel's NewSystem changes, its color string is parsed
 * into the picker. When the user picks a brush, the color's string form is written back to
 * NewSystem.Color. The two channel selectors are linked by index, so a choice in one selects the
 * same position in the other.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  public partial class SystemEditorControl
  {
    #region Attributes

    private readonly DesignViewModel _designVM;

    #endregion


    #region Constructors

    public SystemEditorControl()
      : base(false)
    {
      InitializeComponent();

      ApplyLocalization();

      // FindResource throws if no "Locator" resource can be reached from this control, so
      // construction depends on that resource being defined.
      ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");

      _designVM = locator.Design;
    }
    #endregion


    #region Methods

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }


    protected override void ApplyLocalization()
    {
      descriptionTB.Text = GettextHelper.Catalog.GetString("Description:");
      sysCodeTB.Text = GettextHelper.Catalog.GetString("System code/color");
      netChTB.Text = GettextHelper.Catalog.GetString("Network channels:");
      passwordTB.Text = GettextHelper.Catalog.GetString("Current password view/edit:");
      applyButton.Content = GettextHelper.Catalog.GetString("Apply");
      okButton.Content = GettextHelper.Catalog.GetString("OK");
      cancelButton.Content = GettextHelper.Catalog.GetString("Cancel");
      changePassButton.Content = GettextHelper.Catalog.GetString("Change password");
    }


    /// <summary>
    /// Subscriptions and channel lists change only when the new DataContext is a
    /// SystemEditorViewModel; for any other context this handler does nothing.
    /// </summary>
    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (DataContext is SystemEditorViewModel serierContext)
      {
        if (e.OldValue is SystemEditorViewModel oldContext)
        {
          oldContext.PropertyChanged -= _SystemPropertyChanged;
        }

        if (e.NewValue is SystemEditorViewModel newContext)
        {
          newContext.PropertyChanged += _SystemPropertyChanged;
        }

        // Both channel lists come back through out parameters and are bound directly as
        // ItemsSource, so they are rebuilt on every DataContext change.
        serierContext.GetNetworkChannels(out IEnumerable<RadioChannelSelectionItem> items, out IEnumerable<RadioChannelSelectionItem> itemsB);

        networkChannelASelector.ItemsSource = items;
        networkChannelBSelector.ItemsSource = itemsB;
      }
    }


    private void _SystemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(SystemEditorViewModel.NewSystem))
      {
        if (DataContext is SystemEditorViewModel vm)
        {
          if (vm.NewSystem != null)
          {
            // The stored string must be one ColorConverter can parse, such as "#FFFF0000" or a
            // named color; otherwise ConvertFromString throws a FormatException.
            colorPicker.Color = (Color)ColorConverter.ConvertFromString(vm.NewSystem.Color);  
          }
        }
      }
    }


    /// <summary>
    /// Writes back only on a real color change and while NewSystem exists. Color.ToString gives the
    /// #AARRGGBB form, so opaque red is stored as "#FFFF0000", which the parse in
    /// _SystemPropertyChanged reads back.
    /// </summary>
    private void ColorPickerPalette_SelectedBrushChanged(object sender, Syncfusion.Windows.Tools.Controls.SelectedBrushChangedEventArgs e)
    {
      SystemEditorViewModel vm = colorPicker.DataContext as SystemEditorViewModel;

      if (e.NewColor != e.OldColor && (vm.NewSystem != null))
      {
        vm.NewSystem.Color = e.NewColor.ToString();
      }
    }


    /// <summary>
    /// Setting the partner's SelectedIndex raises its own SelectionChanged, which writes the index
    /// back. Example: picking index 2 in A sets B to 2, and B's handler then sets A to 2, which it
    /// already is, so no further event fires and the exchange stops.
    /// </summary>
    private void NetworkChannelSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (sender == networkChannelASelector)
      {
        networkChannelBSelector.SelectedIndex = networkChannelASelector.SelectedIndex;
      }

      if (sender == networkChannelBSelector)
      {
        networkChannelASelector.SelectedIndex = networkChannelBSelector.SelectedIndex;
      }
    }
    #endregion
  }
}
