/*
 * Makes a user control follow the interaction mode of the main window when that window is an
 * AdaptableWindow. On load the control copies the window's mode and listens for its changes, and
 * on unload it stops listening. Each mode change runs OnInteractionModeChanged, which calls the
 * AdaptUIToInteractionMode hook that subclasses override, and then raises PropertyChanged. The
 * control can also block its own tooltip.
 */
using System.Runtime;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.Shared.View;

using InteractionMode = WPF.View.InteractionMode;
using Orientation = WPF.View.Orientation;

/// <summary>
/// UserControl adapted in real time to InteractionMode
/// </summary>
public class AdaptableUserControl : UserControl, INotifyPropertyChanged
{
    #region Fields

    readonly bool _suppressTooltip;

    #endregion

    #region Properties

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// A null current value is replaced and announced only when the new value is non-null.
    /// Otherwise Equals decides, so null to null and equal values raise nothing.
    /// </summary>
    protected void Set<T>(string propertyName, ref T property, T value)
    {
        if (property is null)
        {
            if (value is not null)
            {
                property = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        else if (!property.Equals(value))
        {
            property = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    InteractionMode _interactionMode;
    public InteractionMode InteractionMode
    {
        get => _interactionMode;
        // The hook runs before PropertyChanged, so subclasses have already adapted the UI by the
        // time listeners hear of the change.
        set
        {
            if (_interactionMode != value)
            {
                _interactionMode = value;
                OnInteractionModeChanged();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InteractionMode)));
            }
        }
    }

    /// <summary>
    /// Read from the application on every get and never announced as changed.
    /// </summary>
    public bool UseAlternativeColors { get => ((IApplicationParameters)Application.Current).UseAlternativeColors; }

    #endregion

    #region Constructors

    public AdaptableUserControl(bool suppressTooltip = false)
    {
        Loaded += AdaptableUserControl_Loaded;
        Unloaded += AdaptableUserControl_Unloaded;

        _suppressTooltip = suppressTooltip;
        if (_suppressTooltip)
        {
            // An empty but non-null tooltip makes WPF raise ToolTipOpening, where OnToolTipOpening
            // marks the event handled so no tooltip shows.
            ToolTip = string.Empty;
        }
    }

    #endregion

    #region Methods

    protected override void OnToolTipOpening(ToolTipEventArgs e)
    {
        base.OnToolTipOpening(e);

        // Suppress tooltip
        if (_suppressTooltip)
        {
            e.Handled = true;
        }
    }

    protected virtual void OnInteractionModeChanged()
    {
        AdaptUIToInteractionMode(InteractionMode);
    }

    protected virtual void AdaptUIToInteractionMode(WPF.View.InteractionMode interactionMode)
    {

    }

    protected virtual void ApplyLocalization()
    {

    }

    #endregion

    #region Events Handling

    void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (System.Windows.Application.Current.MainWindow is AdaptableWindow adaptableWindow)
        {
            // Each Loaded adds this handler and each Unloaded removes it, so the window's event
            // does not keep an unloaded control referenced.
            adaptableWindow.PropertyChanged += MainWindow_PropertyChanged;
            InteractionMode = adaptableWindow.InteractionMode;
        }

        // Ensure UI adaptation
        AdaptUIToInteractionMode(InteractionMode);
    }

    void AdaptableUserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        if (System.Windows.Application.Current.MainWindow is AdaptableWindow adaptableWindow)
        {
            adaptableWindow.PropertyChanged -= MainWindow_PropertyChanged;
        }
    }

    void MainWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // nameof(InteractionMode) here gives the same text as the window's property name, so the
        // filter matches the window's notifications.
        if (sender is AdaptableWindow adaptableWindow && e.PropertyName == nameof(InteractionMode))
        {
            InteractionMode = adaptableWindow.InteractionMode;
        }
    }

    #endregion
}
