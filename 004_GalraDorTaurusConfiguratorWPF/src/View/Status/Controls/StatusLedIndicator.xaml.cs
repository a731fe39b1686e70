/*
 * Draws a status LED as an ellipse whose fill and stroke follow IsEnabled, IsActive and Kind. A
 * change to any of those three properties repaints it through RefreshUI.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls
{
	public partial class StatusLedIndicator : UserControl
	{
		/// <summary>
		/// Shared by every instance, since these readonly brushes never vary per LED.
		/// </summary>
		private static readonly Brush activeFillBrush_Fault = new SolidColorBrush(Colors.Gold);
		private static readonly Brush activeFillBrush_Alarm = new SolidColorBrush(Colors.Firebrick);
		private static readonly Brush inactiveFillBrush = new SolidColorBrush(Colors.Gray);
		private static readonly Brush disabledFillBrush = new SolidColorBrush(Colors.LightGray);

		private static readonly Brush enabledStrokeBrush = new SolidColorBrush(Colors.Black);
		private static readonly Brush disabledStrokeBrush = new SolidColorBrush(Colors.Gray);

		public static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(StatusLedIndicator),
			new PropertyMetadata(false));

		public static readonly DependencyProperty KindProperty =
			DependencyProperty.Register(nameof(Kind), typeof(StatusLedKind), typeof(StatusLedIndicator),
			new PropertyMetadata(StatusLedKind.Fault));

		public bool IsActive
		{
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}

		public StatusLedKind Kind
		{
			get { return (StatusLedKind)GetValue(KindProperty); }
			set { SetValue(KindProperty, value); }
		}

		public StatusLedIndicator()
		{
			InitializeComponent();

			// Needed for the initial look: default property values raise no change notification,
			// so OnPropertyChanged would not paint a newly created LED.
			RefreshUI();
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == IsEnabledProperty
				|| e.Property == IsActiveProperty
				|| e.Property == KindProperty)
			{
				RefreshUI();
			}
		}

		/// <summary>
		/// Disabled overrides everything and paints light grey with a grey outline, whatever
		/// IsActive or Kind say. When enabled, an active Alarm LED is firebrick, an active LED of
		/// any other Kind is gold, and an inactive LED is grey, all with a black outline.
		/// </summary>
		private void RefreshUI()
		{
			if (IsEnabled)
			{
				if (IsActive)
				{
					if (Kind == StatusLedKind.Alarm)
						ellipse.Fill = activeFillBrush_Alarm;
					else
						ellipse.Fill = activeFillBrush_Fault;
				}
				else
				{
					ellipse.Fill = inactiveFillBrush;
				}
				ellipse.Stroke = enabledStrokeBrush;
			}
			else
			{
				ellipse.Fill = disabledFillBrush;
				ellipse.Stroke = disabledStrokeBrush;
			}
		}
	}
}
