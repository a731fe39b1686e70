/*
 * Code-behind for the network-device properties panel. On each new DevicePropertiesEditorViewModel
 * data context, it decides which optional rows to keep and sets the panel height to match.
 * Starting from the full height, it collapses the FCP rows, then collapses or restores other rows
 * by device type: PSU for BridgeMCU coordinators, the coordinator row for non-coordinators, and
 * the zone row for evacuation expanders. Field-channel lists come from the shared DesignViewModel,
 * which is found through the "Locator" resource in the constructor. The channel A and B selectors
 * are kept at the same index.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor
{
    /// <summary>
    /// Interaction logic for CommonNetworkDeviceControl.xaml
    /// </summary>
    public partial class CommonNetworkDeviceControl
        : AdaptableUserControl
    {
        #region Fields
        /// <summary>
        /// Height with every optional row shown; each collapsed row subtracts its own constant from
        /// it.
        /// </summary>
        private const int DEFAULT_HEIGHT = 322;
        private const int DEFAULT_FCP_NUMBER_ROW_HEIGHT = 24;
        private const int DEFAULT_FCP_LOOP_NUMBER_ROW_HEIGHT = 24;
        private const int DEFAULT_FCP_ZONE_NUMBER_ROW_HEIGHT = 24;
        private const int DEFAULT_PSU_ROW_HEIGHT = 82;
        private const int DEFAULT_COORDINATOR_ROW_HEIGHT = 24;
        private const int DEFAULT_ROW_HEIGHT = 24;

        /// <summary>
        /// Resolved once in the constructor and used to fetch field channels and the coordinator.
        /// </summary>
        private readonly DesignViewModel _designVM;
        #endregion Fields

        #region Ctors
        public CommonNetworkDeviceControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();

            ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
            _designVM = locator.Design;
        }
        #endregion Ctors

        #region UI event handlers
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reads e.NewValue; any other context type leaves the rows and height as they were.
            if (e.NewValue is DevicePropertiesEditorViewModel vm)
            {
                // Height is reset before the subtractions so each context recomputes it from the
                // full value.
                Height = DEFAULT_HEIGHT;
                // The cast throws InvalidCastException unless CurrentDevice is a
                // NetworkDeviceViewModel.
                var vmDevice = (NetworkDeviceViewModel)vm.CurrentDevice;

                // All three FCP rows are collapsed first, so the height is 322 - 3 × 24 = 250 at
                // this point.
                FCPNumberRow.Height = new GridLength(0.0f);
                Height -= DEFAULT_FCP_NUMBER_ROW_HEIGHT;
                FCPLoopNumberRow.Height = new GridLength(0.0f);
                Height -= DEFAULT_FCP_LOOP_NUMBER_ROW_HEIGHT;
                FCPZoneNumberRow.Height = new GridLength(0.0f);
                Height -= DEFAULT_FCP_ZONE_NUMBER_ROW_HEIGHT;

                // Both channel lists are produced together through out parameters, from the
                // device's site and its current channel A.
                _designVM.GetFieldChannels(vmDevice.System.Site, vmDevice.Properties.FieldChannelA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsA, out IEnumerable<RadioChannelSelectionItem> fieldChannelsB);
                fieldChannelASelector.ItemsSource = fieldChannelsA;
                fieldChannelBSelector.ItemsSource = fieldChannelsB;

                // Collapses the 82-unit PSU row, e.g. 250 - 82 = 168.
                if (DeviceIdentifierHelper.IsCoordinator_BridgeMCU(vmDevice.Identifier))
                {
                    PSURow.Height = new GridLength(0.0f);
                    Height -= DEFAULT_PSU_ROW_HEIGHT;
                }

                if (DeviceIdentifierHelper.IsCoordinator(vmDevice.Identifier))
                {
                    // The FCP bindings set their source to the device explicitly instead of
                    // relying on the data context, and convert through the "UInt16Converter"
                    // resource.
                    var uint16Converter = (IValueConverter)FindResource("UInt16Converter");

                    fcpNumberNumericTextBox.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding("FCPNumber") { Source = vmDevice, Converter = uint16Converter });
                    // Identifier is cast to the DeviceIdentifier enum so it can be compared with
                    // the translator value.
                    if ((DeviceIdentifier)vmDevice.Identifier != DeviceIdentifier.NetworkDevice_VegaTranslator)
                    {
                        fcpLoopNumberNumericTextBox.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding("FCPLoopNumber") { Source = vmDevice, Converter = uint16Converter });
                    }
                    else
                    {
                        FCPLoopNumberRow.Height = new GridLength(0.0f); //Hide FCP Loop Number for VEGA MCU devices
                        Height -= DEFAULT_FCP_LOOP_NUMBER_ROW_HEIGHT;
                    }

                    // Unlike the bindings above, this path is resolved against the control's data
                    // context, the editor view model.
                    tonesPeriodUpDown.SetBinding(Syncfusion.Windows.Shared.UpDown.ValueProperty, "CurrentDevice.TonesPeriod");
                }
                else
                {
                    // A non-coordinator loses the coordinator row, e.g. 250 - 24 = 226.
                    CoordinatorRow.Height = new GridLength(0.0f);
                    Height -= DEFAULT_COORDINATOR_ROW_HEIGHT;
                }

                // The coordinator is cast to VegaEvacuationHubViewModel, which throws
                // InvalidCastException for any other coordinator type. A null coordinator fails
                // when UseLegacyBehavior is read.
                if (vmDevice is VegaEvacuationExpanderViewModel expander)
                {
                    var evac = (VegaEvacuationHubViewModel)_designVM.GetCoordinator(expander.System);
                    if (!evac.UseLegacyBehavior)
                    {
                        // The zone row was collapsed above, so showing it adds its 24 back, e.g. a
                        // non-coordinator expander goes 226 → 250.
                        FCPZoneNumberRow.Height = new GridLength(DEFAULT_FCP_ZONE_NUMBER_ROW_HEIGHT);
                        Height += DEFAULT_FCP_ZONE_NUMBER_ROW_HEIGHT;
                    }
                    else
                    {
                        FCPZoneNumberRow.Height = new GridLength(0.0f);
                        Height -= DEFAULT_FCP_ZONE_NUMBER_ROW_HEIGHT;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors an index change to the other selector. That assignment raises the other
        /// selector's event, which writes back an equal index; an unchanged index raises nothing
        /// further, so the exchange stops there.
        /// </summary>
        private void FieldChannelSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == fieldChannelASelector)
            {
                fieldChannelBSelector.SelectedIndex = fieldChannelASelector.SelectedIndex;
            }
            if (sender == fieldChannelBSelector)
            {
                fieldChannelASelector.SelectedIndex = fieldChannelBSelector.SelectedIndex;
            }
        }
        #endregion UI event handlers

        #region Overrides of AdaptableUserControl
        /// <summary>
        /// Adapts the visual appearance to the specified <see cref="InteractionMode"/>.
        /// </summary>
        /// <param name="interactionMode">The mode to adapt to.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent. The three option captions are
        /// looked up once and shared by four radio-button groups each.
        /// </summary>
        protected override void ApplyLocalization()
        {
            string disabledString = GettextHelper.Catalog.GetString("Disabled");
            string openString = GettextHelper.Catalog.GetString("Open");
            string lowString = GettextHelper.Catalog.GetString("Low");

            fcpNumberLabel.Text = GettextHelper.Catalog.GetString("FCP number:");
            fcpLoopNumberLabel.Text = GettextHelper.Catalog.GetString("FCP loop number:");
            fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            firmwareTB.Text = GettextHelper.Catalog.GetString("Firmware version:");
            productionTB.Text = GettextHelper.Catalog.GetString("Production lot:");
            fieldTB.Text = GettextHelper.Catalog.GetString("Field channels:");
            currentNetChannelTB.Text = GettextHelper.Catalog.GetString("Current network channels:");
            currentFieldChannelTB.Text = GettextHelper.Catalog.GetString("Current field channels:");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper:");
            enableSupervisionCB.Content = GettextHelper.Catalog.GetString("Enable supervision");
            powerSupplyTB.Text = GettextHelper.Catalog.GetString("EN54-4 Power Supply Unit:");
            tonesTB.Text = GettextHelper.Catalog.GetString("Tones synch. period (s):");
            mainFaultTB.Text = GettextHelper.Catalog.GetString("Mains fault");
            batteryFaultTB.Text = GettextHelper.Catalog.GetString("Battery fault");
            batteryChFaultTB.Text = GettextHelper.Catalog.GetString("Battery charger fault");
            batteryOCTB.Text = GettextHelper.Catalog.GetString("Battery O/C");
            disabledRB1.Content = disabledString;
            disabledRB2.Content = disabledString;
            disabledRB3.Content = disabledString;
            disabledRB4.Content = disabledString;
            openRB1.Content = openString;
            openRB2.Content = openString;
            openRB3.Content = openString;
            openRB4.Content = openString;
            lowRB1.Content = lowString;
            lowRB2.Content = lowString;
            lowRB3.Content = lowString;
            lowRB4.Content = lowString;
        }
        #endregion Overrides of AdaptableUserControl
    }
}
