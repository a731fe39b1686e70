/*
 * Fills a Syncfusion combo box with the virtual addresses of the bound network device, and stops
 * the user from picking an entry that is flagged as used. When the data context becomes a
 * NetworkDevicePropertiesViewModel, the control moves its PropertyChanged subscription to that
 * view model and loads the list for its system and network device. It also remembers the entry
 * that matches the view model's VirtualAddress. Each later property change moves the IsUsed flag
 * to the entry that now matches.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.Services;
using Syncfusion.Windows.Tools.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls;

/// <summary>
///     Interactielogica voor OtherVirtualAddressComboBox.xaml
/// </summary>
public partial class OtherVirtualAddressComboBox
{
    /// <summary>
    /// Resolved from the service locator only outside the designer, so in design mode it stays
    /// null.
    /// </summary>
    private readonly IVirtualAddressesProvider _virtualAddressesProvider;
    /// <summary>
    /// The entry that matches the device's VirtualAddress. It is kept so that its IsUsed flag can
    /// be cleared before the flag moves to another entry.
    /// </summary>
    private VirtualAddressSelectionItem? _oldOtherSelectionItem = null;
    private IEnumerable<VirtualAddressSelectionItem>? _virtualAddresses;


    public OtherVirtualAddressComboBox()
    {
        InitializeComponent();

        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            _virtualAddressesProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVirtualAddressesProvider>();
        }
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is NetworkDevicePropertiesViewModel oldProperties)
        {
            // Unhooking the previous view model stops it from moving IsUsed flags in this
            // control's list once the data context has changed.
            oldProperties.PropertyChanged -= Properties_PropertyChanged;
        }

        if (e.NewValue is NetworkDevicePropertiesViewModel newProperties)
        {
            newProperties.PropertyChanged += Properties_PropertyChanged;

            _virtualAddresses = _virtualAddressesProvider.GetVirtualAddresses(newProperties.SystemID, newProperties.NetworkDeviceID);
            virtualAddressSelector.ItemsSource = _virtualAddresses;
            if (_virtualAddresses != null)
            {
                // This only records the matching entry and does not set IsUsed, which is set on
                // the next PropertyChanged. FirstOrDefault gives null when no address matches.
                _oldOtherSelectionItem = _virtualAddresses.FirstOrDefault(va => va.Address == newProperties.VirtualAddress);
            }
        }
    }

    private void Properties_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Runs for every property name, not only VirtualAddress, so any change recomputes the
        // flag. Nothing happens while no list is loaded.
        if (sender is DevicePropertiesViewModel properties && _virtualAddresses != null)
        {
            if (_oldOtherSelectionItem != null)
            {
                _oldOtherSelectionItem.IsUsed = false;
            }

            _oldOtherSelectionItem = _virtualAddresses.FirstOrDefault(va => va.Address == properties.VirtualAddress);
            if (_oldOtherSelectionItem != null)
            {
                _oldOtherSelectionItem.IsUsed = true;
            }
        }
    }

    private void VirtualAddressSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        VirtualAddressSelectionItem? removedItem = null;
        VirtualAddressSelectionItem? addedItem = null;

        if (sender is ComboBoxAdv cb)
        {
            if (e.RemovedItems.Count > 0)
            {
                removedItem = e.RemovedItems[0] as VirtualAddressSelectionItem;
            }

            if (e.AddedItems.Count > 0)
            {
                addedItem = e.AddedItems[0] as VirtualAddressSelectionItem;
            }

            // Item can be disabled, but AllowDisabledItemSelection does not work
            // When an item is disabled just go back to the previous selection
            if (addedItem == null)
            {
                return;
            }

            // A used entry is refused by putting back the entry that was removed. On a first
            // selection removedItem is null, so the selection is cleared instead.
            if (addedItem.IsUsed)
            {
                cb.SelectedItem = removedItem;
                e.Handled = true;
            }
        }
    }
}
