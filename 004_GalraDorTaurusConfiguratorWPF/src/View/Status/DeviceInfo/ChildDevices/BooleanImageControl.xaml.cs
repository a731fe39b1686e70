/*
 * Shows a boolean dependency property as an ellipse colour: red for true, light grey for false.
 * The property-changed callback repaints the ellipse.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Shows a status flag: grey while false, red while true.
    /// </summary>
    public partial class BooleanImageControl : UserControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(bool), typeof(BooleanImageControl),
                new PropertyMetadata(false, OnValuePropertyChanged));

        public bool Value
        {
            get => (bool)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public BooleanImageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs only when Value actually changes. With the default false, no callback fires, and
        /// the ellipse keeps whatever fill its XAML gives it until Value first becomes true.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var control = (BooleanImageControl)source;
            control.stateEllipse.Fill = (bool)e.NewValue ? Brushes.Red : Brushes.LightGray;
        }
    }
}
