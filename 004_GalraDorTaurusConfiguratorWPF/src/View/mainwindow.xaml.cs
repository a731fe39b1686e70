/*
 * Main window with four sidebar tabs whose contents and view model come from the IoC scope. Its
 * title shows the frequency band, a three-part assembly version and an internal-release marker.
 * Tab icon size and title bar height follow the interaction mode, and an orientation change refits
 * the window to the work area. On the first visit to the design or status tab a collect reminder
 * is shown once. On each tab change the old tab's context view model has notifications turned off
 * and the new one's turned on.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.View.Status;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Shared.View;
using Autofac;
using Syncfusion.Windows.Tools.Controls;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    public partial class MainWindow : AdaptableWindow
    {
        #region Fields

        /// <summary>
        /// Becomes true after the collect reminder has been shown, so it appears at most once for
        /// each window instance.
        /// </summary>
        bool _collectMessageShown;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets up localization, the title and the property-change handling. The IoC constructor
        /// chains to this one before filling the tabs.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            ApplyLocalization();
            _collectMessageShown = false;

            App app = (App)Application.Current;
            string band = Data.DataTypes.FrequencyBandHelper.GetString(app.FrequencyBand, true);
            string addendum = app.InternalRelease ? " (INTERNAL)" : string.Empty;
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            string version = assemblyName.Version.ToString(3);
            Title = "sygNEX";
            // Gives the fixed name, then " - band - v2.1.5", plus " (INTERNAL)" for internal
            // releases.
            Title += " - " + band + " - v" + version + addendum;

            // Applies the icon size for the starting mode. Later mode changes go through the
            // PropertyChanged handler.
            AdaptUIToInteractionMode();

            PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(InteractionMode):
                        // Laptop mode shows a 30-unit title bar, and every other mode hides it by
                        // setting 0.
                        if (InteractionMode == InteractionMode.Laptop)
                        {
                            TitleBarHeight = 30;
                        }
                        else
                        {
                            TitleBarHeight = 0;
                        }
                        AdaptUIToInteractionMode();
                        break;
                    case nameof(Orientation):
                        // Needed to prevent issues around size of views
                        WindowState = WindowState.Normal;
                        Width = SystemParameters.WorkArea.Width;
                        Height = SystemParameters.WorkArea.Height;
                        UpdateLayout();
                        break;
                    default:
                        break;
                }
            };
        }

        /// <summary>
        /// The chained constructor has already run, so localization and the title are set before
        /// the tab controls and MainViewModel are resolved.
        /// </summary>
        public MainWindow(ILifetimeScope iocScope) : this()
        {
            Debug.Assert(iocScope != null);
            sitesTabItem.Content = iocScope.Resolve<SitesControl>();
            designTabItem.Content = iocScope.Resolve<DesignControl>();
            statusTabItem.Content = iocScope.Resolve<StatusControl>();
            settingsTabItem.Content = iocScope.Resolve<SettingsControl>();
            DataContext = iocScope.Resolve<MainViewModel>();
        }

        #endregion Constructors

        #region Protected methods

        protected override void ApplyLocalization()
        {
            sitesTabItem.ToolTip = Catalog.GetString("Sites");
            designTabItem.ToolTip = Catalog.GetString("Design");
            statusTabItem.ToolTip = Catalog.GetString("Status");
            settingsTabItem.ToolTip = Catalog.GetString("Settings");
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Runs on each touch release, clearing the app-wide drag source.
        /// </summary>
        private void AdaptableWindow_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // Reset the dragged tagItem, if not done when succesfully dropped
            // (otherwise can't drag twice)
            App app = Application.Current as App;
            app.TouchDragDropSource = null;
        }

        private void SidebarTabControl_SelectedItemChangedEvent(object sender, SelectedItemChangedEventArgs e)
        {
            // Shown only on the first switch to the design or status tab.
            if ((e.NewSelectedItem == designTabItem || e.NewSelectedItem == statusTabItem) && !_collectMessageShown)
            {
                string messageText = Catalog.GetString("Please remember to perform a collect of the systems that you have modified using the translator embedded keyboard. The collect operation keeps the software project updated and avoid configuration misalignments.");
                DialogHelper.ShowMessage(messageText, "");
                _collectMessageShown = true;
            }

            // The tab being left stops notifications from its context view model. On the first
            // selection there is no old item, and the null-conditional skips this.
            var uc = ((System.Windows.Controls.ContentControl)e.OldSelectedItem)?.Content as System.Windows.Controls.UserControl;
            if (uc?.DataContext is BaseContextViewModel contextVM)
            {
                contextVM.NotificationsEnabled = false;
            }

            // The newly selected tab's context view model gets notifications turned on.
            uc = ((System.Windows.Controls.ContentControl)e.NewSelectedItem)?.Content as System.Windows.Controls.UserControl;
            if (uc?.DataContext is BaseContextViewModel newContextVM)
            {
                newContextVM.NotificationsEnabled = true;
            }
        }

        /// <summary>
        /// Tab icons are 32 units square in laptop mode and 48 in every other mode. Each sidebar
        /// item is cast to TabItemExt.
        /// </summary>
        private void AdaptUIToInteractionMode()
        {
            double padding;
            if (InteractionMode == InteractionMode.Laptop)
            {
                padding = 32;
            }
            else
            {
                padding = 48;
            }
            foreach (Syncfusion.Windows.Tools.Controls.TabItemExt item in sidebarTabControl.Items)
            {
                item.ImageWidth = padding;
                item.ImageHeight = padding;
            }
        }

        #endregion Private methods
    }
}
