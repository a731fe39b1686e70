/*
 * Chromeless Syncfusion window that tracks screen orientation and the system interaction mode and
 * reports both through PropertyChanged, which AdaptableUserControl instances listen to. Both
 * values start from InteractionModeHelper in the constructor. Orientation is refreshed on display
 * setting changes while the window is open, and the mode is toggled by a window message hook
 * installed once the native handle exists.
 */
using CommonServiceLocator;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Syncfusion.Windows.Shared;
using Microsoft.Win32;
using GalraDor.TaurusConfigurator.Services;
using System.Diagnostics;
using System.Windows.Interop;
using System;

namespace GalraDor.TaurusConfigurator.Shared.View;

using Orientation = WPF.View.Orientation;
using InteractionModeHelper = WPF.View.InteractionModeHelper;
using InteractionMode = WPF.View.InteractionMode;

public class AdaptableWindow : ChromelessWindow, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Compares with Equals and raises PropertyChanged only when the value differs, so repeated
    /// equal assignments stay silent.
    /// </summary>
    void Set<T>(string propertyName, ref T property, T value)
    {
        if (!property.Equals(value))
        {
            property = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #region Constatnts

    public const double DEFAULT_TITLE_BAR_HEIGHT = 30.0;

    #endregion

    #region Fields

    protected IPlatformInfoService _platformInfo;

    #endregion

    #region Properties

    InteractionMode _interactionMode;
    public InteractionMode InteractionMode
    {
        get => _interactionMode;
        set => Set(nameof(InteractionMode), ref _interactionMode, value);
    }

    Orientation _orientation;
    public Orientation Orientation
    {
        get => _orientation;
        set => Set(nameof(Orientation), ref _orientation, value);
    }

    public bool UseAlternativeColors { get => ((IApplicationParameters)Application.Current).UseAlternativeColors; }

    #endregion

    #region Constructors

    public AdaptableWindow()
    {
        UseNativeChrome = true;
        ResizeMode = ResizeMode.CanResizeWithGrip;

        Loaded += AdaptableWindow_Loaded;
        Closed += AdaptableWindow_Closed;

        SkinStorage.SetVisualStyle(this, "Metro");

        Orientation = InteractionModeHelper.GetOrientation();
        InteractionMode = InteractionModeHelper.GetInteractionMode();

        // The service locator is skipped in the designer, which leaves _platformInfo null there.
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            _platformInfo = ServiceLocator.Current.GetInstance<IPlatformInfoService>();
        }
    }

    #endregion

    #region Events Handling

    void AdaptableWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // DisplaySettingsChanged is a static event, so the handler is added on Loaded and removed
        // on Closed to keep the event from holding the window after it closes.
        SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
    }

    void AdaptableWindow_Closed(object sender, EventArgs e)
    {
        SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
    }

    void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
    {
        Debug.WriteLine($"Window '{Title}': Display Settings Changed");

        // Recomputed from the primary screen size and assigned only when it differs, so
        // PropertyChanged fires once for each real change.
        var orientation = InteractionModeHelper.GetOrientation();
        if (Orientation != orientation)
        {
            if (orientation == Orientation.Landscape) Debug.WriteLine("Orientation changed: Portrait -> Landscape");
            else Debug.WriteLine("Orientation changed: Landscape -> Portrait");

            Orientation = orientation;
        }
    }

    const int WM_SETTINGCHANGE = 0x001A;
    nint _WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
    {
        if (msg == WM_SETTINGCHANGE)
        {
            // WM_SETTINGCHANGE carries the name of the changed setting as a string in lParam.
            var settingNewString = Marshal.PtrToStringAuto(lParam);
            if (settingNewString == "UserInteractionMode")
            {
                // The mode is toggled between Laptop and Tablet rather than read again from the
                // registry, so it relies on the starting value from the constructor matching the
                // system.
                if (InteractionMode == InteractionMode.Laptop)
                    InteractionMode = InteractionMode.Tablet;
                else
                    InteractionMode = InteractionMode.Laptop;
            }
        }
        // Returning zero with handled left false lets the window process the message as usual.
        return IntPtr.Zero;
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // The HwndSource exists only once the source is initialized, so the hook is added here and
        // not in the constructor.
        var source = PresentationSource.FromVisual(this) as HwndSource;
        source.AddHook(_WndProc);
    }

    #endregion

    #region Methods

    protected virtual void ApplyLocalization()
    {

    }

    #endregion
}
