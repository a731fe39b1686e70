/*
 * Shows a PSUSignalMode as three radio buttons and exposes it as the Value dependency property,
 * keeping the two in step in both directions. Checking a button sets Value through
 * RadioButton_Checked. A changed Value checks the matching button through OnValuePropertyChanged.
 * The button captions are filled from the gettext catalog right after InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls;

/// <summary>
///     Interaction logic for PSUSignalModeControl.xaml
/// </summary>
public partial class PSUSignalModeControl : AdaptableUserControl
{
    /// <summary>
    /// GroupName and the three Show flags are only declared and stored here. GroupName defaults to
    /// an empty string and each Show flag defaults to true.
    /// </summary>
    public static readonly DependencyProperty GroupNameProperty =
        DependencyProperty.Register(nameof(GroupName), typeof(string),
            typeof(PSUSignalModeControl), new PropertyMetadata(string.Empty));

    public string GroupName
    {
        get => (string)GetValue(GroupNameProperty);
        set => SetValue(GroupNameProperty, value);
    }

    public static readonly DependencyProperty ShowDisabledProperty =
        DependencyProperty.Register(nameof(ShowDisabled), typeof(bool),
            typeof(PSUSignalModeControl), new PropertyMetadata(true));

    public bool ShowDisabled
    {
        get => (bool)GetValue(ShowDisabledProperty);
        set => SetValue(ShowDisabledProperty, value);
    }

    public static readonly DependencyProperty ShowOpenProperty =
        DependencyProperty.Register(nameof(ShowOpen), typeof(bool),
            typeof(PSUSignalModeControl), new PropertyMetadata(true));

    public bool ShowOpen
    {
        get => (bool)GetValue(ShowOpenProperty);
        set => SetValue(ShowOpenProperty, value);
    }

    public static readonly DependencyProperty ShowLowProperty =
        DependencyProperty.Register(nameof(ShowLow), typeof(bool),
            typeof(PSUSignalModeControl), new PropertyMetadata(true));

    public bool ShowLow
    {
        get => (bool)GetValue(ShowLowProperty);
        set => SetValue(ShowLowProperty, value);
    }

    /// <summary>
    /// Acts only when the new value is a PSUSignalMode, and a value outside the three cases leaves
    /// the buttons as they are. Setting IsChecked on a button that is already checked raises no new
    /// Checked event, so the round trip that starts in RadioButton_Checked ends here.
    /// </summary>
    private static void OnValuePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
        if (source is PSUSignalModeControl slc && e.NewValue is PSUSignalMode pinModesEnum)
        {
            switch (pinModesEnum)
            {
                case PSUSignalMode.Disabled:
                    slc.disabledRB.IsChecked = true;
                    break;
                case PSUSignalMode.Open:
                    slc.openRB.IsChecked = true;
                    break;
                case PSUSignalMode.Low:
                    slc.lowRB.IsChecked = true;
                    break;
            }
        }
    }

    /// <summary>
    /// WPF calls the callback only when the value changes, so the default Disabled checks no button
    /// through this code. For example, binding Value to Open runs the callback, which checks
    /// openRB.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(PSUSignalMode), typeof(PSUSignalModeControl),
            new PropertyMetadata
            {
                DefaultValue = PSUSignalMode.Disabled,
                PropertyChangedCallback = OnValuePropertyChanged
            });
    
    public PSUSignalMode Value
    {
        get => (PSUSignalMode)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public PSUSignalModeControl() : base(false)
    {
        InitializeComponent();
        // Called after InitializeComponent because the named buttons are created there.
        ApplyLocalization();
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
        // Matches on the button's x:Name. If a button is renamed in the XAML without updating
        // these strings, checking it leaves Value unchanged.
        if (sender is RadioButton rb)
            switch (rb.Name)
            {
                case "disabledRB":
                    Value = PSUSignalMode.Disabled;
                    break;
                case "openRB":
                    Value = PSUSignalMode.Open;
                    break;
                case "lowRB":
                    Value = PSUSignalMode.Low;
                    break;
            }
    }

    protected override void ApplyLocalization()
    {
        // The English captions serve as catalog keys and are looked up again on every call, so a
        // later call picks up whatever the catalog returns at that time.
        disabledRB.Content = WPF.GettextHelper.Catalog.GetString("Disabled");
        openRB.Content = WPF.GettextHelper.Catalog.GetString("Open");
        lowRB.Content = WPF.GettextHelper.Catalog.GetString("Low");
    }

    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
    }
}
