/*
 * Wraps an address with an IsUsed flag whose setter raises PropertyChanged only when the value
 * changes; Address raises no notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public class VirtualAddressSelectionItem : ObservableObject
{
    public ushort Address { get; set; }

    bool _isUsed;
    public bool IsUsed
    {
        get => _isUsed;
        set => SetProperty(ref _isUsed, value);
    }
}
