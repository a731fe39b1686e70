/*
 * Syncfusion chromeless window, drawn with native chrome, that publishes two display facts through
 * INotifyPropertyChanged. Orientation is refreshed whenever Windows reports changed display
 * settings. InteractionMode is flipped between Laptop and Tablet when a WM_SETTINGCHANGE message
 * names UserInteractionMode. Both start from InteractionModeHelper in the constructor. When this
 * window is the application's main window, AdaptableUserControl instances listen to its
 * PropertyChanged to follow the mode.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Syncfusion.Windows.Shared;
using Microsoft.Win32;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.WPF.View
{
	public class AdaptableWindow : ChromelessWindow, INotifyPropertyChanged
	{
		public const double DEFAULT_TITLE_BAR_HEIGHT = 30;

		#region Fields
		protected IPlatformInfoService _platformInfo;

		private InteractionMode _interactionMode;
		private Orientation _orientation;

		private const Int32 WM_SETTINGCHANGE = 0x001A;
		#endregion

		#region Events & Delegates
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region DependencyProperty

		#endregion DependencyProperty

		#region Private Methods

		#endregion

		#region Public Methods

		/// <summary>
		/// Raises PropertyChanged only when Equals reports a different value, so assigning the same
		/// mode or orientation again notifies nobody.
		/// </summary>
		private void Set<T>(string propertyName, ref T property, T value)
		{
			if (!property.Equals(value))
			{
				property = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region Constructor & Destructor
		public AdaptableWindow()
			: base()
		{
			UseNativeChrome = true;
			ResizeMode = ResizeMode.CanResizeWithGrip;

			Loaded += AdaptableWindow_Loaded;
			Closed += AdaptableWindow_Closed;

			SkinStorage.SetVisualStyle(this, "Metro");

			Orientation = InteractionModeHelper.GetOrientation();
			InteractionMode = InteractionModeHelper.GetInteractionMode();

			// If no ViewModelLocator resource named Locator is found, _platformInfo stays null.
			if (TryFindResource("Locator") is ViewModelLocator locator)
			{
				_platformInfo = locator.PlatformInfo;
			}
		}

		private void AdaptableWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// SystemEvents is static, so the handler is added on Loaded and removed on Closed.
			// Left in place, it would keep the closed window reachable.
			SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
		}

		private void AdaptableWindow_Closed(object sender, EventArgs e)
		{
			SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
		}

		private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
		{
			Debug.WriteLine($"Window '{Title}': Display Settings Changed");
			Orientation orientation = InteractionModeHelper.GetOrientation();
			if (Orientation != orientation)
			{
				if (orientation == Orientation.Landscape)
					Debug.WriteLine("Orientation changed: Portrait -> Landscape");
				else
					Debug.WriteLine("Orientation changed: Landscape -> Portrait");
				Orientation = orientation;
			}
		}

		private IntPtr _WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
		{
			switch (msg)
			{
				case WM_SETTINGCHANGE:
					// lParam carries a string naming the changed setting. The mode is toggled
					// rather than re-read: Laptop becomes Tablet, and any other value becomes
					// Laptop.
					String setting = Marshal.PtrToStringAuto(lParam);
					if (setting == "UserInteractionMode")
					{
						if (InteractionMode == InteractionMode.Laptop)
							InteractionMode = InteractionMode.Tablet;
						else
							InteractionMode = InteractionMode.Laptop;
					}
					break;
			}
			// Returning zero with handled left false lets WPF continue its normal processing of
			// the message.
			return IntPtr.Zero;
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			// The HWND exists only from this point, so the message hook cannot be added in the
			// constructor.
			var _source = PresentationSource.FromVisual(this) as HwndSource;
			_source.AddHook(_WndProc);
		}
		#endregion

		#region Public Properties
		public InteractionMode InteractionMode
		{
			get => _interactionMode;
			set => Set<InteractionMode>(nameof(InteractionMode), ref _interactionMode, value);
		}

		public Orientation Orientation
		{
			get => _orientation;
			set => Set<Orientation>(nameof(Orientation), ref _orientation, value);
		}
		#endregion

		#region Protected Methods
		protected virtual void ApplyLocalization()
		{
		}
		#endregion
	}
}
