/*
 * Fills a Syncfusion combo box with the virtual addresses available to a network device or a child
 * device, and blocks the selection of any entry flagged as used. On a data context change it moves
 * its PropertyChanged subscription to the new DevicePropertiesViewModel and loads the list that
 * fits the device type. For a network device it tracks the entry that matches OtherVirtualAddress.
 * Each change of that property moves the IsUsed flag to the entry that now matches.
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
///     Interactielogica voor VirtualAddressComboBox.xaml
/// </summary>
public partial class VirtualAddressComboBox
{
    /// <summary>
    /// Null in the designer, where the service locator is not queried.
    /// </summary>
    private readonly IVirtualAddressesProvider _virtualAddressesProvider;
    /// <summary>
    /// The entry that matches the network device's OtherVirtualAddress. Its IsUsed flag is cleared
    /// when that address changes.
    /// </summary>
    private VirtualAddressSelectionItem? _oldOtherSelectionItem = null;
    private IEnumerable<VirtualAddressSelectionItem>? _virtualAddresses;


    public VirtualAddressComboBox()
    {
        InitializeComponent();

        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            _virtualAddressesProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IVirtualAddressesProvider>();
        }
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is DevicePropertiesViewModel oldProperties)
        {
            oldProperties.PropertyChanged -= Properties_PropertyChanged;
        }

        if (e.NewValue is DevicePropertiesViewModel newProperties)
        {
            newProperties.PropertyChanged += Properties_PropertyChanged;

            // A network device gets the list for its system and network device, and a child device
            // also passes its child device ID. Any other view model gets no list.
            if (newProperties is NetworkDevicePropertiesViewModel ndProperties)
            {
                _virtualAddresses = _virtualAddressesProvider.GetVirtualAddresses(ndProperties.SystemID, ndProperties.NetworkDeviceID);
                if (_virtualAddresses != null)
                {
                    // The entry is only remembered here, not flagged. IsUsed is first set when
                    // OtherVirtualAddress changes.
                    _oldOtherSelectionItem = _virtualAddresses.FirstOrDefault(va => va.Address == ndProperties.OtherVirtualAddress);
                }
            }
            else if (newProperties is ChildDevicePropertiesViewModel cdProperties)
            {
                _virtualAddresses = _virtualAddressesProvider.GetVirtualAddresses(cdProperties.SystemID,
                                                                                  cdProperties.NetworkDeviceID,
                                                                                  cdProperties.ChildDeviceID);
            }
            else
            {
                // With the list cleared, Properties_PropertyChanged skips its work.
                _virtualAddresses = null;
            }

            // Assigned after all three branches, so a new view model always replaces the previous
            // list, with null for an unsupported type.
            virtualAddressSelector.ItemsSource = _virtualAddresses;
        }
    }

    private void Properties_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Filters by property name, and only network device view models are handled, so a child
        // device never moves a flag. For example, OtherVirtualAddress changing from A to B clears
        // IsUsed on entry A and sets it on entry B. If B is missing from the list, no entry is
        // flagged.
        if (e.PropertyName == nameof(NetworkDevicePropertiesViewModel.OtherVirtualAddress))
        {
            if (sender is NetworkDevicePropertiesViewModel properties && _virtualAddresses != null)
            {
                if (_oldOtherSelectionItem != null)
                {
                    _oldOtherSelectionItem.IsUsed = false;
                }

                _oldOtherSelectionItem = _virtualAddresses.FirstOrDefault(va => va.Address == properties.OtherVirtualAddress);
                if (_oldOtherSelectionItem != null)
                {
                    _oldOtherSelectionItem.IsUsed = true;
                }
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

            // A used entry is refused by restoring removedItem and marking the event handled. If
            // nothing was selected before, restoring null clears the selection.
            if (addedItem.IsUsed)
            {
                cb.SelectedItem = removedItem;
                e.Handled = true;
            }
        }
    }
}
