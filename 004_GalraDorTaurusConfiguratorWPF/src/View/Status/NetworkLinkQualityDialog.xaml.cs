/*
 * A resizable dialog that shows network link quality. The window's DataContext is a
 * NetworkValuesViewModel built from the context, while the logical diagram binds directly to the
 * context itself. Link selections in the diagram are copied into the view model's SelectedLinks
 * through collection-change events. Refreshing starts when the window loads and stops when it
 * closes.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;

using GalraDor.TaurusConfigurator.Data.ViewModels;

using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class NetworkLinkQualityDialog : AdaptableDialog
    {
        #region Properties
        private NetworkValuesViewModel ViewModel
        {
            // The as-cast returns null when DataContext is not a NetworkValuesViewModel, for
            // example after the parameterless constructor; this is why Loaded and Closing use ?.
            get => this.DataContext as NetworkValuesViewModel;
            set => this.DataContext = value;
        }
        #endregion

        public NetworkLinkQualityDialog() : base()
        {
            this.InitializeComponent();
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
            this.ApplyLocalization();
            ((INotifyCollectionChanged)this.logicalDiagram.SelectedLinks).CollectionChanged += this.LogicalDiagram_CollectionChanged;
        }

        public NetworkLinkQualityDialog(IBaseContextViewModel context) : this()
        {
            Debug.Assert(context != null);

            // Setting ViewModel replaces the window's DataContext. The next line gives the diagram
            // its own DataContext, so it binds to the raw context instead of inheriting the view
            // model.
            this.ViewModel = new NetworkValuesViewModel(context);
            this.logicalDiagram.DataContext = context;
        }

        #region Event SelectedLink
        private void LogicalDiagram_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset are copied across; any other action leaves SelectedLinks
            // unchanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    IEnumerable<SelectableNetworkLink> addedLinks = e.NewItems.Cast<SelectableNetworkLink>();
                    this.ViewModel.SelectedLinks.AddRange(addedLinks);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    IEnumerable<SelectableNetworkLink> removedLinks = e.OldItems.Cast<SelectableNetworkLink>();
                    this.ViewModel.SelectedLinks.RemoveRange(removedLinks);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A Reset usually carries no NewItems. For example, clearing the diagram's
                    // selection leads to ReplaceRange being called with an empty sequence.
                    IEnumerable<SelectableNetworkLink> newLinks = e.NewItems?.Cast<SelectableNetworkLink>() ?? Enumerable.Empty<SelectableNetworkLink>();
                    this.ViewModel.SelectedLinks.ReplaceRange(newLinks);
                    break;
            }
        }
        #endregion

        #region Event Dialog
        private void AdaptableDialog_Activated(object sender, System.EventArgs e)
        {

        }

        private void AdaptableDialog_Deactivated(object sender, System.EventArgs e)
        {

        }

        private void AdaptableDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshing is tied to Loaded so it begins only once the window is shown, and it is
            // skipped when no view model is set.
            this.ViewModel?.StartRefresh();
        }

        private void AdaptableDialog_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the refresh in Closing pairs it with the start in Loaded, so it does not
            // keep running after the window has closed.
            this.ViewModel?.StopRefresh();
        }
        #endregion

        #region Localization
        /// <summary>
        /// Applique la localisation.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.Title = Catalog.GetString("Network link quality");
        }
        #endregion
    }
}
