/*
 * Mirrors a child device's link quality onto a diagram link of the Field kind. The constructor
 * copies the current value, and a PropertyChanged handler on the device keeps it in step
 * afterwards. Dispose detaches that handler; until then the device's event holds a reference to
 * this link, so call Dispose when the link leaves the diagram.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public class FieldLinkViewModel : LinkViewModel, IDisposable
{
    private readonly ChildDeviceViewModel _device;

    public FieldLinkViewModel(ChildDeviceViewModel device) : base(LinkType.Field)
    {
        Debug.Assert(device is not null);

        _device = device;

        // Seed the value now so the link shows the device's current quality before any change
        // event arrives.
        this.LinkQuality = _device.Status.LinkQuality;

        _device.PropertyChanged += this.Device_PropertyChanged;
    }

    private void Device_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // nameof takes only the last member name, so this matches a device notification named
        // "LinkQuality", not one raised by Status.
        if (e.PropertyName is nameof(_device.Status.LinkQuality))
        {
            this.LinkQuality = _device.Status.LinkQuality;
        }
    }

    #region IDisposable

    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated Dispose calls harmless; the handler is removed at most once.
        if (!this.disposedValue)
        {
            if (disposing)
            {
                _device.PropertyChanged -= this.Device_PropertyChanged;
            }
            this.disposedValue = true;
        }
    }

    public void Dispose()
    {
        this.Dispose(disposing: true);
    }

    #endregion IDisposable

}
