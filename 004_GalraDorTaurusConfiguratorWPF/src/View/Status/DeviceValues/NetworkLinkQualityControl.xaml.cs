/*
 * Drives two Syncfusion line charts from the NetworkValuesViewModel set as DataContext: one shows
 * the RSSI of each link and the other the channel noise of each device. Link series follow the
 * view model's SelectedLinks collection through a CollectionChanged handler, which is moved to the
 * new view model whenever the DataContext changes. Noise series follow DeviceSelected and
 * DeviceUnselected events from a device selector. Each series is added only after the view model
 * names a sample property for it, and the chart edits sit between StopRefresh and StartRefresh.
 * When the view model refuses a series, the item is deselected and a warning is shown, and a text
 * summary of the selection is rebuilt after each change.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.UI.Xaml.Charts;
using CommonServiceLocator;

using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Shared;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceValues
{
    public partial class NetworkLinkQualityControl : AdaptableUserControl
    {
        /// <summary>
        /// Left null in design mode, because it is resolved from the service locator only at
        /// runtime. The track-limit warnings use it.
        /// </summary>
        private readonly IDialogService         _dialogService;
        private readonly DebugUtilities         _dbgUtils;
        /// <summary>
        /// Unit shown in the rolling window caption. It is copied from the view model on each
        /// DataContext change and is empty when no view model is set.
        /// </summary>
        private string                          unitMeasure;

        public NetworkValuesViewModel ViewModel
        {
            get => this.DataContext as NetworkValuesViewModel;
            set => this.DataContext = value;
        }
        public NetworkLinkQualityControl() : base(false)
        {
            InitializeComponent();

            // Resolution is skipped in the designer, so _dialogService stays null there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            }

            _dbgUtils = new DebugUtilities(nameof(NetworkLinkQualityControl));

            ApplyLocalization();

            // The alternative brushes are looked up by key, and FindResource throws if a key is
            // missing.
            if (this.UseAlternativeColors)
            {
                rssiChart.AreaBackground = (System.Windows.Media.Brush)FindResource("rssiAlternativeBrush");
                backgroundNoiseChart.AreaBackground = (System.Windows.Media.Brush)FindResource("backgroundNoiseAlternativeBrush");
            }
        }

        /// <summary>
        /// The SelectedLinks subscription moves from the old view model to the new one, so a
        /// replaced view model stops driving this control's charts.
        /// </summary>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isMonitoringActive = false;

            if (e.OldValue is NetworkValuesViewModel oldViewModel)
            {
                oldViewModel.SelectedLinks.CollectionChanged -= new NotifyCollectionChangedEventHandler(SelectedLinks_CollectionChanged);
            }
            if (e.NewValue is NetworkValuesViewModel newViewModel)
            {
                isMonitoringActive = newViewModel.IsMonitoringActive;
                unitMeasure = newViewModel.UnitMeasure;

                newViewModel.SelectedLinks.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedLinks_CollectionChanged);
                TEMP_UpdateLinkQualityControlText();
            }
            else
            {
                // With no view model the unit is cleared, and the caption falls back to hours.
                unitMeasure = string.Empty;
            }

            UpdateUnitMeasureLocalization();
            // The inactive notice is cleared only when the new view model reports that monitoring
            // is active. A null view model counts as inactive.
            if (isMonitoringActive)
                inactiveText.Text = string.Empty;
            else
                inactiveText.Text = GettextHelper.Catalog.GetString("(Monitoring inactive)");
        }

        /// <summary>
        /// Mirrors SelectedLinks changes onto rssiChart. Add and Remove edit only the affected
        /// series. Move and Replace actions change no series and only refresh the summary text.
        /// </summary>
        private void SelectedLinks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var addItems = e.NewItems.Cast<SelectableNetworkLink>();
                    ViewModel.StopRefresh();
                    _AddLinkQualitySeries(addItems);
                    ViewModel.StartRefresh();
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var removeItems = e.OldItems.Cast<SelectableNetworkLink>();
                    ViewModel.StopRefresh();
                    _RemoveLinkQualitySeries(removeItems);
                    ViewModel.StartRefresh();
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset drops every series and then re-adds any NewItems. When NewItems is
                    // null, the RSSI chart is left empty.
                    var resetItems = e.NewItems?.Cast<SelectableNetworkLink>() ?? Enumerable.Empty<SelectableNetworkLink>();
                    ViewModel.StopRefresh();
                    _ClearLinkQualitySeries();
                    _AddLinkQualitySeries(resetItems);
                    ViewModel.StartRefresh();
                    break;
            }

            TEMP_UpdateLinkQualityControlText();
        }

        /// <summary>
        /// SelectedDevices is updated before the noise series is tried. If the series is refused,
        /// _AddBackgroundNoiseSeries clears the device's IsSelected.
        /// </summary>
        private void deviceSelectorControl_DeviceSelected(object sender, SelectableNetworkDevice device)
        {
            this.ViewModel.StopRefresh();
            this.ViewModel.SelectedDevices.Add(device);
            _AddBackgroundNoiseSeries(device);
            this.ViewModel.StartRefresh();

            TEMP_UpdateLinkQualityControlText();
        }

        private void deviceSelectorControl_DeviceUnselected(object sender, SelectableNetworkDevice device)
        {
            this.ViewModel.StopRefresh();
            this.ViewModel.SelectedDevices.Remove(device);
            _RemoveBackgroundNoiseSeries(device);
            this.ViewModel.StartRefresh();

            TEMP_UpdateLinkQualityControlText();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode) { }
        protected override void ApplyLocalization()
        {
            inactiveText.Text = GettextHelper.Catalog.GetString("(Monitoring inactive)");
            UpdateUnitMeasureLocalization();
            linkQualityAxisX.Header = GettextHelper.Catalog.GetString("Time");
            linkQualityAxisY.Header = GettextHelper.Catalog.GetString("Device RSSI (dBm)");
            backgroundNoiseAxisX.Header = GettextHelper.Catalog.GetString("Time");
            backgroundNoiseAxisY.Header = GettextHelper.Catalog.GetString("Channel noise (dBm)");
        }

        /// <summary>
        /// The caption is rebuilt from the translated base on every call, so repeated calls never
        /// stack suffixes. For example, unitMeasure "minutes" gives "Rolling data window
        /// (minutes):", while null or empty gives " (hours):".
        /// </summary>
        private void UpdateUnitMeasureLocalization()
        {
            rollingDataWindowTB.Text = GettextHelper.Catalog.GetString("Rolling data window");
            if (string.IsNullOrEmpty(unitMeasure))
                rollingDataWindowTB.Text += " (hours):";
            else
                rollingDataWindowTB.Text += " (" + unitMeasure + "):";
        }

        /// <summary>
        /// For each link, the view model returns the name of the sample property it reserved for
        /// that source/target pair, or null when no slot is free. A returned name becomes the Y
        /// path of a series over LinkRSSISamples, plotted against Timestamp. The Tag holds
        /// link.ToString(), which _RemoveLinkQualitySeries later matches on.
        /// </summary>
        private void _AddLinkQualitySeries(IEnumerable<SelectableNetworkLink> newLinks)
        {
            string newLinksStr = string.Join(", ", newLinks);
            _dbgUtils.PrintInfo($"_AddLinkQualitySeries: {newLinksStr}");

            foreach (SelectableNetworkLink link in newLinks)
            {
                string propName = this.ViewModel.TryAddLinkRSSISerie(link.SourceDeviceNumber, link.TargetDeviceNumber);

                if (propName != null)
                {
                    FastLineSeries series = new FastLineSeries
                    {
                        Tag = link.ToString(),
                        Label = link.ToString(),
                        ItemsSource = this.ViewModel.LinkRSSISamples,
                        XBindingPath = nameof(NetworkValuesSample.Timestamp),
                        YBindingPath = propName,
                        ShowTooltip = false,
                    };
                    rssiChart.Series.Add(series);
                    string rssiChartSerisStr = string.Join(", ", rssiChart.Series.Select(s => s.Label));
                    _dbgUtils.PrintInfo($"rssiChart.Series: {rssiChartSerisStr}");
                }
                else
                {
                    // Each rejected link is deselected and warned about separately, so adding
                    // several links past the limit shows several dialogs.
                    link.IsSelected = false;

                    var msg = GettextHelper.Catalog.GetString("Maximum number of viewable tracks has been reached");
                    _dialogService.ShowWarning(msg, "");
                }
            }
        }

        /// <summary>
        /// Chart series are removed only when the view model confirms it held a series for the
        /// pair. Series are matched by the string Tag set when they were added.
        /// </summary>
        private void _RemoveLinkQualitySeries(IEnumerable<SelectableNetworkLink> oldLinks)
        {
            string oldLinksStr = string.Join(", ", oldLinks);
            _dbgUtils.PrintInfo($"_RemoveLinkQualitySeries: {oldLinksStr}");

            foreach (SelectableNetworkLink link in oldLinks)
            {
                bool success = this.ViewModel.TryRemoveLinkRSSISerie(link.SourceDeviceNumber, link.TargetDeviceNumber);
                if (success)
                {
                    // Matches are collected with ToList first, because the Series collection
                    // cannot be changed while it is being enumerated.
                    var seriesToRemove = rssiChart.Series.Where(s => link.ToString().Equals(s.Tag)).ToList();
                    foreach (var series in seriesToRemove)
                    {
                        rssiChart.Series.Remove(series);
                    }

                    string rssiChartSerisStr = string.Join(", ", rssiChart.Series.Select(s => s.Label));
                    _dbgUtils.PrintInfo($"rssiChart.Series: {rssiChartSerisStr}");
                }
            }
        }

        /// <summary>
        /// Empties the view model's RSSI series and every series on rssiChart, whatever the track
        /// limit.
        /// </summary>
        private void _ClearLinkQualitySeries()
        {
            _dbgUtils.PrintInfo($"_ClearLinkQualitySeries");
            this.ViewModel.ClearLinkRSSISeries();
            rssiChart.Series.Clear();
        }

        private void _AddBackgroundNoiseSeries(SelectableNetworkDevice device)
        {
            _dbgUtils.PrintInfo($"_AddBackgroundNoiseSeries: #{device.Number}");

            // A non-null result carries two property names, A and B. Each becomes its own series
            // over BackgroundNoiseSamples, so one device adds two lines.
            NetworkValuesViewModel.PropertyNames propNames = this.ViewModel.TryAddBackgroundNoiseSerie(device.Number);

            if (propNames != null)
            {
                FastLineSeries series1 = new FastLineSeries
                {
                    Tag = device.Number,
                    Label = NetworkLinkQualityHelper.GetBackgroundNoiseALabel(device),
                    ItemsSource = this.ViewModel.BackgroundNoiseSamples,
                    XBindingPath = nameof(NetworkValuesSample.Timestamp),
                    YBindingPath = propNames.A,
                    ShowTooltip = false
                };
                backgroundNoiseChart.Series.Add(series1);

                FastLineSeries series2 = new FastLineSeries
                {
                    Tag = device.Number,
                    Label = NetworkLinkQualityHelper.GetBackgroundNoiseBLabel(device),
                    ItemsSource = this.ViewModel.BackgroundNoiseSamples,
                    XBindingPath = nameof(NetworkValuesSample.Timestamp),
                    YBindingPath = propNames.B,
                    ShowTooltip = false
                };
                backgroundNoiseChart.Series.Add(series2);
            }
            else
            {
                device.IsSelected = false;

                var msg = GettextHelper.Catalog.GetString("Maximum number of viewable tracks has been reached");
                _dialogService.ShowWarning(msg, "");
            }
        }

        private void _RemoveBackgroundNoiseSeries(SelectableNetworkDevice device)
        {
            _dbgUtils.PrintInfo($"_RemoveBackgroundNoiseSeries: #{device.Number}");

            bool success = this.ViewModel.TryRemoveBackgroundNoiseSerie(device.Number);

            if (success)
            {
                // The Tag holds the boxed device number, so device.Number.Equals(s.Tag) matches
                // both the A and B series of this device.
                var seriesToRemove = backgroundNoiseChart.Series.Where(s => device.Number.Equals(s.Tag)).ToList();
                foreach (var series in seriesToRemove)
                {
                    backgroundNoiseChart.Series.Remove(series);
                }
            }
        }


        private void TEMP_UpdateLinkQualityControlText()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("Selected devices: ");
            if(this.ViewModel.SelectedDevices.Count > 0)
                sb.Append(string.Join(", ", this.ViewModel.SelectedDevices));
            else
                sb.Append("<none>");
            sb.AppendLine();

            sb.Append("Selected links: ");
            if (this.ViewModel.SelectedLinks.Count > 0)
                sb.Append(string.Join(", ", this.ViewModel.SelectedLinks));
            else
                sb.Append("<none>");
    
            sb.AppendLine();

            TEMP_linkQualityControl.Text = sb.ToString();
        }
    }
}
