/*
 * Draws a four-bar signal indicator whose bars are styled from a LinkQuality value and sized from
 * the control's own actual size. Setting LinkQuality runs the static change callback, which looks
 * up named styles in the control's resources and fills bars from the worst bar upward, giving the
 * rest the unknown style. The constructor ties bar widths and heights to ActualWidth and
 * ActualHeight through property descriptors. Its Loaded and Unloaded handlers share captured local
 * state, so they can detach the size handlers while the control is unloaded and reapply the sizes
 * on reload if the size changed meanwhile.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls;

/// <summary>
/// Interaction logic for LinkQualityIndicator.xaml
/// </summary>
public partial class LinkQualityIndicator
{
    /// <summary>
    /// The default is Unknown, and the callback does not run for the default value, so the bars
    /// keep their initial styles until a different value is set.
    /// </summary>
    public static readonly DependencyProperty LinkQualityProperty = DependencyProperty.Register(
        nameof(LinkQuality), typeof(LinkQuality), typeof(LinkQualityIndicator), new FrameworkPropertyMetadata(LinkQuality.Unknown, OnLinkQualityPropertyChanged));

    public LinkQuality LinkQuality
    {
        get => (LinkQuality)GetValue(LinkQualityProperty);
        set => SetValue(LinkQualityProperty, value);
    }

    private static void OnLinkQualityPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
        LinkQualityIndicator q = (LinkQualityIndicator)source;
        LinkQuality state = (LinkQuality)e.NewValue;

        // Each case lights bars from worstRectangle upward. For example, Low gives the worst and
        // low bars lowRectangleStyle and the good and excellent bars unknownRectangleStyle.
        switch (state)
        {
            case LinkQuality.Excellent:
                // Only Excellent and Good read the alternative-colour flag and append "_alt" to
                // the resource key. The flag is read when the value changes, so toggling it later
                // restyles nothing until LinkQuality changes again.
                string excellentStyleExtension = q.UseAlternativeColors ? "_alt" : string.Empty;
                var excellentStyle = (Style)q.Resources["excellentRectangleStyle" + excellentStyleExtension];
                q.worstRectangle.Style = excellentStyle;
                q.lowRectangle.Style = excellentStyle;
                q.goodRectangle.Style = excellentStyle;
                q.excellentRectangle.Style = excellentStyle;
                break;
            case LinkQuality.Good:
                string goodStyleExtension = q.UseAlternativeColors ? "_alt" : string.Empty;
                var goodStyle = (Style)q.Resources["goodRectangleStyle" + goodStyleExtension];
                var goodThirdStyle = (Style)q.Resources["unknownRectangleStyle"];
                q.worstRectangle.Style = goodStyle;
                q.lowRectangle.Style = goodStyle;
                q.goodRectangle.Style = goodStyle;
                q.excellentRectangle.Style = goodThirdStyle;
                break;
            case LinkQuality.Low:
                var lowStyle = (Style)q.Resources["lowRectangleStyle"];
                var lowThirdStyle = (Style)q.Resources["unknownRectangleStyle"];
                q.worstRectangle.Style = lowStyle;
                q.lowRectangle.Style = lowStyle;
                q.goodRectangle.Style = lowThirdStyle;
                q.excellentRectangle.Style = lowThirdStyle;
                break;
            case LinkQuality.Worst:
                var worstStyle = (Style)q.Resources["worstRectangleStyle"];
                var worstThirdStyle = (Style)q.Resources["unknownRectangleStyle"];
                q.worstRectangle.Style = worstStyle;
                q.lowRectangle.Style = worstThirdStyle;
                q.goodRectangle.Style = worstThirdStyle;
                q.excellentRectangle.Style = worstThirdStyle;
                break;
            case LinkQuality.Unknown:
                var unknownStyle = (Style)q.Resources["unknownRectangleStyle"];
                q.worstRectangle.Style = unknownStyle;
                q.lowRectangle.Style = unknownStyle;
                q.goodRectangle.Style = unknownStyle;
                q.excellentRectangle.Style = unknownStyle;
                break;
        }
    }

    /// <summary>
    /// Casts Application.Current to App, so the control relies on the running application being
    /// App.
    /// </summary>
    private bool UseAlternativeColors => ((App)Application.Current).UseAlternativeColors;

    public LinkQualityIndicator()
    {
        InitializeComponent();

        var dpd = DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(FrameworkElement));
        EventHandler widthChanged = (s, e) =>
        {
            // The four bars share the width minus 10 equally. For example, an ActualWidth of 50
            // gives (50-10)/4 = 10 for each bar.
            double width = (ActualWidth - 10) / 4;
            excellentRectangle.Width = width;
            goodRectangle.Width = width;
            lowRectangle.Width = width;
            worstRectangle.Width = width;
        };
        dpd?.AddValueChanged(this, widthChanged);

        var dpd2 = DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(FrameworkElement));
        EventHandler heightChanged = (s, e) =>
        {
            // The bars step down in fifths of the height minus 4. For example, an ActualHeight of
            // 24 gives 20, 16, 12 and 8 from the excellent bar to the worst.
            double height = ActualHeight - 4;
            excellentRectangle.Height = height;
            goodRectangle.Height = height * 4 / 5;
            lowRectangle.Height = height * 3 / 5;
            worstRectangle.Height = height * 2 / 5;
        };
        dpd2?.AddValueChanged(this, heightChanged);

        // The descriptors hold the handlers strongly, so they are detached while the control is
        // out of the visual tree and attached again when it is loaded.
        bool detached = false;
        double unloadedWidth = 0;
        double unloadedHeight = 0;
        // Saves the size at unload so that Loaded can tell whether it changed while the handlers
        // were detached.
        Unloaded += (s, e) =>
        {
            detached = true;
            unloadedWidth = ActualWidth;
            unloadedHeight = ActualHeight;
            dpd?.RemoveValueChanged(this, widthChanged);
            dpd2?.RemoveValueChanged(this, heightChanged);
        };
        Loaded += (s, e) =>
        {
            // The first Loaded after construction finds the handlers already attached and returns.
            // Only a reload that follows Unloaded reattaches them.
            if (!detached)
            {
                return;
            }
            detached = false;
            dpd?.AddValueChanged(this, widthChanged);
            dpd2?.AddValueChanged(this, heightChanged);
            // Size changes missed while detached are replayed only when the current size differs
            // from the one saved at unload.
            if (ActualWidth != unloadedWidth)
            {
                widthChanged(this, EventArgs.Empty);
            }
            if (ActualHeight != unloadedHeight)
            {
                heightChanged(this, EventArgs.Empty);
            }
        };
    }
}
