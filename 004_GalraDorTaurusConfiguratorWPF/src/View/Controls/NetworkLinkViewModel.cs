using System;
using System.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Autofac;
using GalraDor.TaurusConfigurator.WPF;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

/// <summary>
/// Diagram link that mirrors the quality of one network device link. Dispose it to detach from that
/// link.
/// </summary>
public class NetworkLinkViewModel : LinkViewModel, IDisposable
{
    private readonly NetworkDeviceLinkViewModel _link;

    public NetworkLinkViewModel(NetworkDeviceLinkViewModel link) : base(LinkType.Network)
    {
        Debug.Assert(link is not null);

        _link = link;

        // Copied once here so the link shows the current quality before any change is raised.
        this.LinkQuality = link.LinkQuality;

        _link.PropertyChanged += this.Link_PropertyChanged;
    }

    private void Link_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // nameof gives "LinkQuality", so changes to other properties are ignored.
        if (e.PropertyName is nameof(_link.LinkQuality))
        {
            this.LinkQuality = _link.LinkQuality;
        }
    }

    #region IDisposable

    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposedValue)
        {
            if (disposing)
            {
                // The source link holds this handler, so without this it keeps this view model
                // alive and updating.
                _link.PropertyChanged -= this.Link_PropertyChanged;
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
