/*
 * Base user control that follows the interaction mode of the application's main window, when that
 * window is an AdaptableWindow. On Loaded it subscribes to the window's PropertyChanged and copies
 * its mode. Each later change goes through the InteractionMode setter into
 * OnInteractionModeChanged and then AdaptUIToInteractionMode, which subclasses override. Unloaded
 * removes the subscription.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View
{
	public class AdaptableUserControl : UserControl, INotifyPropertyChanged
	{
		private readonly bool _suppressTooltip;
		private InteractionMode _interactionMode;

		public event PropertyChangedEventHandler PropertyChanged;

		public InteractionMode InteractionMode
		{
			get => _interactionMode;

			set
			{
				if (_interactionMode != value)
				{
					// The override hook runs before PropertyChanged is raised, so the control
					// adapts before any listener is notified.
					_interactionMode = value;
					OnInteractionModeChanged();
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InteractionMode)));
				}
			}
		}

		public AdaptableUserControl(bool suppressTooltip = false)
		{
			Loaded += AdaptableUserControl_Loaded;
			Unloaded += AdaptableUserControl_Unloaded;

			_suppressTooltip = suppressTooltip;
			// A non-null ToolTip is needed for the opening event to fire at all. OnToolTipOpening
			// then marks that event handled, so nothing is shown.
			if (_suppressTooltip)
				ToolTip = string.Empty;
		}

		protected override void OnToolTipOpening(ToolTipEventArgs e)
		{
			base.OnToolTipOpening(e);
			if(_suppressTooltip)
				e.Handled = true;
		}

		protected virtual void OnInteractionModeChanged()
		{
			AdaptUIToInteractionMode(InteractionMode);
		}

		protected virtual void AdaptUIToInteractionMode(InteractionMode interactionMode)
		{
		}

		protected virtual void ApplyLocalization()
		{
		}

		private void AdaptableUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Application.Current.MainWindow is AdaptableWindow adaptableWindow)
			{
				adaptableWindow.PropertyChanged += MainWindow_PropertyChanged;
				InteractionMode = adaptableWindow.InteractionMode;
			}

			// Called unconditionally because the setter only adapts when the new mode differs from
			// the current one.
			AdaptUIToInteractionMode(InteractionMode);
		}

		private void AdaptableUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Application.Current.MainWindow is AdaptableWindow adaptableWindow)
			{
				// Without this, the main window's event would keep a reference to the unloaded
				// control.
				adaptableWindow.PropertyChanged -= MainWindow_PropertyChanged;
			}
		}

		private void MainWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is AdaptableWindow adaptableWindow)
			{
				if (e.PropertyName == nameof(adaptableWindow.InteractionMode))
					InteractionMode = adaptableWindow.InteractionMode;
			}
		}
	}
}
