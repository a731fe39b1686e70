/*
 * Holds the shared colour palette for converters that map a state to a colour. Each instance
 * builds one frozen SolidColorBrush per palette entry when it is constructed. Subclasses supply
 * Convert, pick one of these protected brushes, and return either the brush or its Color;
 * ConvertBack throws unless a subclass overrides it. The alternative-palette flag is read from the
 * running App on every access rather than cached.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal abstract class BaseColorConverter : IValueConverter
{
    /// <summary>
    /// These are public and not readonly, so a change made before a converter is constructed
    /// reaches that converter's brushes, while instances already built keep the old colour.
    /// </summary>
    public static Color COLOR_UNKNOWN = Colors.Gray;
    public static Color COLOR_RED = Colors.Firebrick;
    public static Color COLOR_ORANGE = Colors.DarkOrange;
    public static Color COLOR_YELLOW = Colors.Gold;
    public static Color COLOR_WHITE = Colors.White;
    public static Color COLOR_TRANSPARENT = Colors.Transparent;

    public static Color COLOR_DARK_GREEN = Colors.ForestGreen;
    public static Color COLOR_LIGHT_GREEN = Colors.LimeGreen;

    public static Color COLOR_DARK_BLUE = Colors.DeepSkyBlue;
    public static Color COLOR_LIGHT_BLUE = Colors.LightSkyBlue;

    public static Color COLOR_VIOLET = Colors.BlueViolet;

    /// <summary>
    /// Evaluated on each read, so toggling the App setting takes effect on the next conversion
    /// without rebuilding converters.
    /// </summary>
    protected bool UseAlternativeColors => ((App)System.Windows.Application.Current).UseAlternativeColors;

    protected readonly SolidColorBrush _greyBrush;
    protected readonly SolidColorBrush _redBrush;
    protected readonly SolidColorBrush _orangeBrush;
    protected readonly SolidColorBrush _yellowBrush;
    protected readonly SolidColorBrush _whiteBrush;
    protected readonly SolidColorBrush _transparentBrush;

    protected readonly SolidColorBrush _lightGreenBrush;
    protected readonly SolidColorBrush _greenBrush;

    protected readonly SolidColorBrush _lightBlueBrush;
    protected readonly SolidColorBrush _blueBrush;

    protected readonly SolidColorBrush _violetBrush;

    public abstract object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture);

    public BaseColorConverter()
    {
        _greyBrush = new(COLOR_UNKNOWN);
        _redBrush = new(COLOR_RED);
        _orangeBrush = new(COLOR_ORANGE);
        _yellowBrush = new(COLOR_YELLOW);
        _whiteBrush = new(COLOR_WHITE);
        _transparentBrush = new(COLOR_TRANSPARENT);

        _lightGreenBrush = new(COLOR_LIGHT_GREEN);
        _greenBrush = new(COLOR_DARK_GREEN);

        _lightBlueBrush = new(COLOR_LIGHT_BLUE);
        _blueBrush = new(COLOR_DARK_BLUE);

        _violetBrush = new(COLOR_VIOLET);

        // Frozen brushes can't be modified and can be used from any thread; a subclass that needs
        // an editable brush has to Clone one.
        _greyBrush.Freeze();
        _redBrush.Freeze();
        _orangeBrush.Freeze();
        _yellowBrush.Freeze();
        _whiteBrush.Freeze();
        _transparentBrush.Freeze();
        _lightGreenBrush.Freeze();
        _greenBrush.Freeze();
        _lightBlueBrush.Freeze();
        _blueBrush.Freeze();
        _violetBrush.Freeze();
    }

    /// <summary>
    /// Virtual so a subclass can supply a reverse conversion; as written it throws, which leaves
    /// derived converters one-way.
    /// </summary>
    public virtual object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
