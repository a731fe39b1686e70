/*
 * Drives a multi-step wizard window that sets up a device network and its child devices. The first
 * page lets the user pick which flows to run. On Next, the code appends the page groups for each
 * chosen flow, each group led by a validation page when problems are found. Some page changes
 * start background tasks through the task service, passing a shared context object. The context
 * objects raise PropertyChanged, and handlers for those events enable Next, move forward, or show
 * Finish. Closing is refused until the Cancel or Finish handler sets the close flag. Going back to
 * the first page removes every added page, so the flow can be chosen again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Autofac;
using Syncfusion.Windows.Tools.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices;
using GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDiscovery;
using GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.ChildDevices;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for BuildSystemWizard.xaml
    /// </summary>
    public partial class BuildSystemWizard : AdaptableWizard
    {
        /// <summary>
        /// Flow selection page name.
        /// </summary>
        private const string FLOW_SELECTION_PAGE_NAME = "flowSelectionPage";

        /// <summary>
        /// System validation page name.
        /// </summary>
        private const string SYSTEM_VALIDATION_PAGE_NAME = "systemValidationPage";

        /// <summary>
        /// Network discovery message page name.
        /// </summary>
        private const string NETWORK_DISCOVERY_MESSAGE_PAGE_NAME = "networkDiscoveryMessagePage";

        /// <summary>
        /// Network discovery data claiming page name.
        /// </summary>
        private const string NETWORK_DISCOVERY_DATA_CLAIMING_PAGE_NAME = "networkDiscoveryDataClaimingPage";

        /// <summary>
        /// Network discovery topology definition page name.
        /// </summary>
        private const string NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME = "networkDiscoveryTopologyDefinitionPage";

        /// <summary>
        /// Network discovery topology programming page name.
        /// </summary>
        private const string NETWORK_DISCOVERY_TOPOLOGY_PROGRAMMING_PAGE_NAME = "networkDiscoveryTopologyProgrammingPage";

        /// <summary>
        /// Network expander addition page name.
        /// </summary>
        private const string NETWORK_EXPANDER_ADDITION_PAGE_NAME = "networkExpanderAdditionPage";

        /// <summary>
        /// Network devices programming page name.
        /// </summary>
        private const string NETWORK_DEVICES_PROGRAMMING_PAGE_NAME = "networKDevicesProgrammingPage";

        /// <summary>
        /// Child devices wake-up link message page name.
        /// </summary>
        private const string CHILD_DEVICES_WAKE_UP_LINK_MESSAGE_PAGE_NAME = "childDevicesWakeUpLinkMessagePage";

        /// <summary>
        /// Child devices wake-up link page name.
        /// </summary>
        private const string CHILD_DEVICES_WAKE_UP_LINK_PAGE_NAME = "childDevicesWakeUpLinkPage";

        /// <summary>
        /// Child devices update page name.
        /// </summary>
        private const string CHILD_DEVICES_UPDATE_PAGE_NAME = "childDevicesUpdatePage";

        /// <summary>
        /// Application instance.
        /// </summary>
        private readonly App _app;

        /// <summary>
        /// Close enabled.
        /// </summary>
        private bool _closeEnabled;

        /// <summary>
        /// Inversion of control scope.
        /// </summary>
        private readonly ILifetimeScope _iocScope;

        /// <summary>
        /// Dialog service.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Dispatcher service.
        /// </summary>
        private readonly IDispatcherService _dispatcherService;

        /// <summary>
        /// Communication service.
        /// </summary>
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Task service.
        /// </summary>
        private readonly IBackgroundTaskService _taskService;

        /// <summary>
        /// Design data view-model.
        /// </summary>
        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BuildSystemWizard()
        {
            // InitializeComponent must run first: ApplyLocalization and the lines below use the
            // named wizard element, which exists only after the XAML is loaded.
            InitializeComponent();
            ApplyLocalization();

            // The cast throws if the running application object is not of type App.
            _app = (App)Application.Current;
            // Starting false makes Wizard_Closing refuse every close until WizardControl_Cancel or
            // WizardControl_Finish sets it.
            _closeEnabled = false;

            // The flow selection page is the only page present at start. All other pages are added
            // by WizardControl_Next once a choice is confirmed.
            WizardPage page = _CreateFlowSelectionPage();
            wizard.Items.Add(page);

            // Next stays on so the user can confirm a choice. Finish stays hidden because the flow
            // page has nothing to finish. WizardControl_SelectedPageChanged restores these same
            // two settings whenever the user comes back to this page.
            wizard.NextEnabled = true;
            wizard.FinishVisible = false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BuildSystemWizard(ILifetimeScope iocScope)
            : this()
        {
            // The parameterless constructor has already run through this(), so the flow page
            // exists before any service is resolved here.
            Debug.Assert(iocScope != null);

            // The main window from the scope becomes Owner, which ties this dialog to it.
            MainWindow mainWindow = iocScope.Resolve<MainWindow>();

            Owner = mainWindow;

            // The scope is kept because later steps resolve more objects from it: the link quality
            // view-model when discovery pages are built, and again when returning to the flow
            // page.
            _iocScope = iocScope;
            _dialogService = iocScope.Resolve<IDialogService>();
            _dispatcherService = iocScope.Resolve<IDispatcherService>();
            _communicationService = iocScope.Resolve<ICommunicationService>();
            _taskService = iocScope.Resolve<IBackgroundTaskService>();
            // The design view-model supplies the coordinator, network devices and child devices.
            // Every page builder, validation helper and start method reads from it.
            _designVM = _iocScope.Resolve<DesignViewModel>();

            // The flow page sets no DataContext of its own, so WizardControl_Next relies on it
            // inheriting this BuildSystemWizardViewModel. Other handlers read the same object back
            // through this window's DataContext.
            DataContext = iocScope.Resolve<BuildSystemWizardViewModel>();
        }

        #region Wizard control events
        /// <summary>
        /// Wizard closing event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void Wizard_Closing(object sender, CancelEventArgs e)
        {
            // Once Cancel or Finish has set the flag, closing goes ahead without any message.
            if (!_closeEnabled)
            {
                // Every close attempt is cancelled first. The rest of this block only picks which
                // message explains the refusal. If no page is selected, the close is refused with
                // no message.
                e.Cancel = true;

                if (wizard.SelectedWizardPage != null)
                {
                    // Finish counts as available when the wizard or the current page shows it and
                    // neither of them has it at false. A value that is merely unset does not block
                    // it. This check comes first, so Finish is suggested even when Cancel is also
                    // available.
                    if (((wizard.FinishVisible == true) || (wizard.SelectedWizardPage.FinishVisible == true)) &&
                        ((wizard.FinishEnabled != false) && (wizard.SelectedWizardPage.FinishEnabled != false)))
                    {
                        string message = Catalog.GetString("This dialog cannot be closed directly, please click on 'Finish' button.");
                        _dialogService.ShowMessage(message);
                    }
                    else if (((wizard.CancelVisible == true) || (wizard.SelectedWizardPage.CancelVisible == true)) &&
                            ((wizard.CancelEnabled == true) && (wizard.SelectedWizardPage.CancelEnabled != false)))
                    {
                        string message = Catalog.GetString("This dialog cannot be closed directly, please click on 'Cancel' button.");
                        _dialogService.ShowMessage(message);
                    }
                    else
                    {
                        // Reached while a page has hidden or disabled both buttons, as the
                        // discovery and programming pages do while their tasks run. The warning
                        // tells the user to wait.
                        string message = Catalog.GetString("This dialog cannot be closed directly, an operation is in progress. Please wait until 'Finish' or 'Cancel' buttons becomes visible.");
                        _dialogService.ShowWarning(message);
                    }
                }
            }
        }

        /// <summary>
        /// Cancel (command) event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void WizardControl_Cancel(object sender, RoutedEventArgs e)
        {
            // Only the topology definition page needs special work on Cancel. Every path still
            // ends by allowing the window to close.
            if (sender is WizardControl vWizard && vWizard.SelectedWizardPage != null)
            {
                WizardPage currentPage = vWizard.SelectedWizardPage;

                switch (currentPage.Name)
                {
                    case NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME:
                        if (currentPage.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                        {
                            // Setting the abort flag before signalling matters. Whatever waits on
                            // UserActionCompleted must already see AbortProcedure as true when it
                            // resumes.
                            lqVM.NetworkDiscoveryContext.AbortProcedure = true;
                            lqVM.NetworkDiscoveryContext.UserActionCompleted.Set();
                        }

                        break;
                }
            }

            // Set after any abort handling, so the close that follows Cancel is not blocked by
            // Wizard_Closing.
            _closeEnabled = true;
        }

        /// <summary>
        /// Next (command) event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void WizardControl_Next(object sender, RoutedEventArgs e)
        {
            // Only Next on the flow selection page does work here. Next on later pages is handled
            // by WizardControl_SelectedPageChanging.
            if (sender is WizardControl wizardVM && wizardVM.SelectedWizardPage != null)
            {
                WizardPage currentPage = wizardVM.SelectedWizardPage;

                switch (currentPage.Name)
                {
                    case FLOW_SELECTION_PAGE_NAME:
                        // The flow page has no DataContext of its own, so this match depends on
                        // the window's BuildSystemWizardViewModel being inherited.
                        if (currentPage.DataContext is BuildSystemWizardViewModel wsVM)
                        {
                            // With an invalid choice no page is added, and the wizard has nothing
                            // to move to.
                            if (wsVM.IsValidChoice)
                            {
                                // Pages are appended in a fixed order: discovery, expander
                                // addition, network device update, child wake-up link, child
                                // update. Each group is preceded by its own validation page when
                                // needed. Example: discovery plus child update with no problems
                                // adds 4 discovery pages, then 1 update page, for 6 items in all.
                                if (wsVM.HandleNetworkSetup)
                                {
                                    // Expander addition is looked at only inside network setup.
                                    // Choosing it without network setup adds nothing for it.
                                    if (wsVM.HandleNetworkDiscovery)
                                    {
                                        // A non-null validation page always has Next disabled, so
                                        // the flow pages queued after it cannot be reached until
                                        // that is changed.
                                        WizardPage validationPage = _TryCreateValidationPage_NetworkSetup_Discovery();
                                        if (validationPage != null)
                                        {
                                            wizardVM.Items.Add(validationPage);
                                        }

                                        // Building these pages also subscribes this window to the
                                        // link quality view-model and its discovery context.
                                        IEnumerable<WizardPage> pages = _CreateNetworkDiscoveryPages();

                                        _AddPages(wizardVM, pages);
                                    }

                                    if (wsVM.HandleExpanderAddition)
                                    {
                                        WizardPage validationPage = _TryCreateValidationPage_NetworkSetup_AddExpander();
                                        if (validationPage != null)
                                        {
                                            wizardVM.Items.Add(validationPage);
                                        }

                                        IEnumerable<WizardPage> pages = _CreateExpanderAdditionPages();

                                        _AddPages(wizardVM, pages);
                                    }
                                }

                                // Network device update does not depend on network setup, so it
                                // can run on its own or after discovery.
                                if (wsVM.HandleNetworkDevicesUpdate)
                                {
                                    WizardPage validationPage = _TryCreateValidationPage_NetworkDevicesUpdate();
                                    if (validationPage != null)
                                    {
                                        wizardVM.Items.Add(validationPage);
                                    }

                                    IEnumerable<WizardPage> pages = _CreateNetworkDevicesUpdatePages();

                                    _AddPages(wizardVM, pages);
                                }

                                if (wsVM.HandleChildDevicesWakeUpLink)
                                {
                                    WizardPage validationPage = _TryCreateValidationPage_ChildDevicesWakeUpLink();
                                    if (validationPage != null)
                                    {
                                        wizardVM.Items.Add(validationPage);
                                    }

                                    IEnumerable<WizardPage> pages = _CreateChildDevicesWakeUpLinkPages();

                                    _AddPages(wizardVM, pages);
                                }

                                // These checks are independent ifs. Both child device steps can be
                                // queued, and the wake-up link pages then come before the update
                                // pages.
                                if (wsVM.HandleChildDevicesUpdate)
                                {
                                    WizardPage validationPage = _TryCreateValidationPage_ChildDevicesUpdate();
                                    if (validationPage != null)
                                    {
                                        wizardVM.Items.Add(validationPage);
                                    }

                                    IEnumerable<WizardPage> pages = _CreateChildDevicesUpdatePages();

                                    _AddPages(wizardVM, pages);
                                }
                            }
                            else
                            {
                                // Only the error is shown. The flow page stays selected and its
                                // settings are unchanged.
                                string errorMessage = Catalog.GetString("Invalid choice");
                                DialogHelper.ShowError(errorMessage);
                            }
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Finish (command) event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void WizardControl_Finish(object sender, RoutedEventArgs e)
        {
            // Finish works only on the two topology pages. Every path, including other pages, ends
            // by allowing the window to close.
            if (sender is WizardControl vWizard && vWizard.SelectedWizardPage != null)
            {
                WizardPage currentPage = vWizard.SelectedWizardPage;

                switch (currentPage.Name)
                {
                    case NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME:
                        // _HandleNetworkDefinitionPagePathsDataChanged shows Finish here only for
                        // failed path states. This code tests the same conditions again to decide
                        // whether the waiting discovery procedure must abort.
                        if (DataContext is BuildSystemWizardViewModel bsVM && currentPage.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                        {
                            // Example: primary paths complete, RequireDoublePath true, secondary
                            // paths missing: AbortProcedure becomes true. If double paths are not
                            // required, the flag is left as it is.
                            if (lqVM.HasAllPrimaryPaths)
                            {
                                if (bsVM.RequireDoublePath && !lqVM.HasAllSecondaryPaths)
                                {
                                    lqVM.NetworkDiscoveryContext.AbortProcedure = true;
                                }
                            }
                            else
                            {
                                lqVM.NetworkDiscoveryContext.AbortProcedure = true;
                            }

                            // Signalled in every case, so the procedure waiting for the user
                            // always resumes, whether or not it is told to abort.
                            lqVM.NetworkDiscoveryContext.UserActionCompleted.Set();
                        }

                        break;

                    case NETWORK_DISCOVERY_TOPOLOGY_PROGRAMMING_PAGE_NAME:
                        // Discovery data is saved only when the context reports no errors. Finish
                        // after a failed programming run closes the window without saving.
                        if (currentPage.DataContext is NetworkDevicesLinkQualityViewModel vm && !vm.NetworkDiscoveryContext.HasErrors)
                        {
                            vm.SaveDiscoveryData();
                        }

                        break;
                }
            }

            _closeEnabled = true;
        }

        /// <summary>
        /// Selected pate changing event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void WizardControl_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
        {
            // This handler can cancel the move, so a task that fails to start keeps the user on
            // the page they are leaving. The first matching case wins: a move into the data
            // claiming page is never checked against the later cases.
            if (sender is WizardControl wizardVM && wizardVM.SelectedWizardPage != null)
            {
                if (e.NewPage.Name == NETWORK_DISCOVERY_DATA_CLAIMING_PAGE_NAME)
                {
                    // The channel and the IncludeMark2 setting chosen on the flow page are copied
                    // into the discovery objects before the task starts, because the task reads
                    // them from there.
                    if (DataContext is BuildSystemWizardViewModel bsVM && e.NewPage.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                    {
                        lqVM.NetworkDiscoveryContext.ChannelIndex = bsVM.ChannelIndex;
                        lqVM.IncludeMark2 = bsVM.IncludeMark2;

                        // If starting fails, the move is cancelled, and the user stays on the
                        // discovery message page with an error already shown.
                        bool ok = _TryStartNetworkDiscovery(lqVM);

                        if (!ok)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (e.OldPage.Name == NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME && e.NewPage.Name == NETWORK_DISCOVERY_TOPOLOGY_PROGRAMMING_PAGE_NAME)
                {
                    string message = Catalog.GetString("Are you sure you want to accept the proposed network topology?");
                    // On OK, routing tables are generated before the waiting procedure is
                    // released. The programming phase then runs on the accepted tables.
                    bool ok = _dialogService.AskQuestion(message, "", DialogButtons.OKCancel, DialogImage.Question);
                    if (ok)
                    {
                        if (e.OldPage.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                        {
                            lqVM.GenerateRoutingTables.Execute(null);
                            lqVM.NetworkDiscoveryContext.UserActionCompleted.Set();
                        }
                    }
                    else
                    {
                        // Refusing keeps the user on the topology definition page, and the
                        // discovery procedure keeps waiting.
                        e.Cancel = true;
                    }
                }
                else if (e.NewPage.Name == NETWORK_DEVICES_PROGRAMMING_PAGE_NAME)
                {
                    // The programming task starts only when its page is entered, using the context
                    // built when the page group was created.
                    if (e.NewPage.DataContext is NetworkDevicesProgrammingContext vm)
                    {
                        bool ok = _TryStartNetworkDevicesProgramming(vm);

                        if (!ok)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (e.NewPage.Name == CHILD_DEVICES_WAKE_UP_LINK_PAGE_NAME)
                {
                    // The wake-up link and child update pages both use
                    // ChildDevicesProgrammingContext but start different tasks, so they are told
                    // apart by page name.
                    if (e.NewPage.DataContext is ChildDevicesProgrammingContext vm)
                    {
                        bool ok = _TryStartChildDevicesWakeUpLink(vm);

                        if (!ok)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (e.NewPage.Name == CHILD_DEVICES_UPDATE_PAGE_NAME)
                {
                    if (e.NewPage.DataContext is ChildDevicesProgrammingContext vm)
                    {
                        bool ok = _TryStartChildDevicesProgramming(vm);

                        if (!ok)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selected page changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void WizardControl_SelectedPageChanged(object sender, RoutedEventArgs e)
        {
            // Runs after a page change has been accepted. It resets the flow when the user is back
            // on the first page, and refreshes path state on arrival at topology definition.
            if (sender is WizardControl wizardVM && wizardVM.SelectedWizardPage != null)
            {
                WizardPage currentPage = wizardVM.SelectedWizardPage;

                switch (currentPage.Name)
                {
                    case FLOW_SELECTION_PAGE_NAME:
                        int n = wizardVM.Items.Count;

                        // Removes items from the end down to index 1 and keeps index 0, the flow
                        // selection page. Example: 6 items removes indices 5, 4, 3, 2, 1. Going
                        // from the end keeps the remaining indices valid while removing.
                        for (int i = (n - 1); i > 0; --i)
                        {
                            wizardVM.Items.RemoveAt(i);
                        }

                        // Detaching here undoes the subscriptions made in
                        // _CreateNetworkDiscoveryPages. It only does so if the scope returns the
                        // same instance that was subscribed then. It prevents the handlers from
                        // being attached twice when discovery is chosen again.
                        if (_iocScope != null && _iocScope.Resolve<NetworkDevicesLinkQualityViewModel>() is NetworkDevicesLinkQualityViewModel vm)
                        {
                            vm.PropertyChanged -= LqVM_PropertyChanged;
                            vm.NetworkDiscoveryContext.PropertyChanged -= NdContext_PropertyChanged;
                        }

                        // Clearing NextPage and restoring the start settings leaves the wizard as
                        // it was after construction, ready for a new choice.
                        currentPage.NextPage = null;
                        wizardVM.NextEnabled = true;
                        wizardVM.FinishVisible = false;
                        break;

                    case NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME:
                        if (DataContext is BuildSystemWizardViewModel bsVM && currentPage.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                        {
                            // Covers arrival through MoveNext from the data claiming page.
                            // Property changes after that are handled by LqVM_PropertyChanged.
                            _HandleNetworkDefinitionPagePathsDataChanged(currentPage, bsVM, lqVM);
                        }
                        break;
                }

                // Moves keyboard focus onto the newly shown page.
                currentPage.Focus();
            }
        }

        /// <summary>
        /// Network topology definition page selecting event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void NetworkTopologyDefinitionPage_Selecting(object sender, CancelRoutedEventArgs e)
        {
            // Initialize runs each time the topology definition page is about to be selected. This
            // is before WizardControl_SelectedPageChanged evaluates its paths.
            if (sender is WizardPage page && page.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
            {
                lqVM.Initialize();
            }
        }

        /// <summary>
        /// Link quality view-model property changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void LqVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignored unless topology definition is the selected page, so changes made during data
            // claiming or programming do not change the buttons.
            if (wizard.SelectedWizardPage is WizardPage page)
            {
                switch (page.Name)
                {
                    case NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME:
                        if (DataContext is BuildSystemWizardViewModel bsVM && page.DataContext is NetworkDevicesLinkQualityViewModel lqVM)
                        {
                            // Changes to Paths are skipped; every other property triggers a full
                            // re-evaluation. Each such change can bring up the single-path
                            // question again while double paths are missing and no modifications
                            // are pending.
                            if (e.PropertyName != "Paths")
                            {
                                Debug.WriteLine($"LqVM_PropertyChanged: {e.PropertyName}");

                                _HandleNetworkDefinitionPagePathsDataChanged(page, bsVM, lqVM);
                            }
                            else
                            {
                                Debug.WriteLine($"LqVM_PropertyChanged: Paths (ignored)");
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Network discovery context property changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void NdContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Discovery context changes move the wizard forward or show Finish. Which one depends
            // on the current page and on the property that changed.
            if (sender is NetworkDiscoveryContext context && wizard.SelectedWizardPage is WizardPage page)
            {
                switch (page.Name)
                {
                    case NETWORK_DISCOVERY_DATA_CLAIMING_PAGE_NAME:
                        // Both the property name and its new value are checked, so setting the
                        // flag back to false does nothing. When collection completes, Next is
                        // enabled and the wizard moves forward by itself to topology definition.
                        if (e.PropertyName == "HasCollectedNetworkData" && context.HasCollectedNetworkData)
                        {
                            page.NextEnabled = true;
                            wizard.MoveNext();
                        }

                        if (e.PropertyName == "HasErrors" && context.HasErrors)
                        {
                            // Cancel and Back are disabled on the data claiming page, so showing
                            // Finish gives the user the only way to leave after a failure.
                            page.FinishVisible = true;
                        }

                        break;

                    case NETWORK_DISCOVERY_TOPOLOGY_PROGRAMMING_PAGE_NAME:
                        // Finish appears both on success and on error. WizardControl_Finish then
                        // decides whether to save by checking HasErrors.
                        if (e.PropertyName == "HasProgrammedTopologyData" && context.HasProgrammedTopologyData)
                        {
                            page.FinishVisible = true;
                        }

                        if (e.PropertyName == "HasErrors" && context.HasErrors)
                        {
                            page.FinishVisible = true;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Programming context property changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void ProgrammingContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // One handler serves all three programming pages. It matches any sender that is a
            // ProgrammingContext, so the network and child device contexts both reach it.
            if (sender is ProgrammingContext context && wizard.SelectedWizardPage is WizardPage page)
            {
                switch (page.Name)
                {
                    case NETWORK_DEVICES_PROGRAMMING_PAGE_NAME:
                    case CHILD_DEVICES_WAKE_UP_LINK_PAGE_NAME:
                    case CHILD_DEVICES_UPDATE_PAGE_NAME:
                        // As with the discovery context, the value is checked together with the
                        // name, so only a change to true shows Finish.
                        if (e.PropertyName == "HasProgrammedDevices" && context.HasProgrammedDevices)
                        {
                            page.FinishVisible = true;
                        }

                        // On error, Finish is the way out, because these pages have Cancel, Back
                        // and Next disabled.
                        if (e.PropertyName == "HasErrors" && context.HasErrors)
                        {
                            page.FinishVisible = true;
                        }
                        break;
                }
            }
        }
        #endregion

        /// <inheritdoc />
        protected override void ApplyLocalization()
        {
            // Every visible string goes through Catalog.GetString, so the texts follow the current
            // translation catalog.
            Title = Catalog.GetString("Build system");

            wizard.BackText = Catalog.GetString("Back");
            wizard.NextText = Catalog.GetString("Next");
            wizard.FinishText = Catalog.GetString("Finish");
            wizard.HelpText = Catalog.GetString("Help");
            wizard.CancelText = Catalog.GetString("Cancel");
        }

        /// <summary>
        /// Adds pages to a wizard.
        /// </summary>
        /// <param name="wizard">Wizard.</param>
        /// <param name="pages">Pages to add.</param>
        private void _AddPages(WizardControl wizard, IEnumerable<WizardPage> pages)
        {
            // Pages are added in the order the sequence gives them, after everything already in
            // the wizard.
            Debug.Assert(wizard != null);
            Debug.Assert(pages != null);

            foreach (WizardPage page in pages)
            {
                wizard.Items.Add(page);
            }
        }

        /// <summary>
        /// Gathers system validation data.
        /// </summary>
        /// <param name="validateChildDevices">Validate child devices.</param>
        /// <param name="requireChildDevicesUniqueID">Require child devices unique ID.</param>
        /// <returns>System validation (view model).</returns>
        private ValidationViewModel _GetSystemValidationData(bool validateChildDevices, bool requireChildDevicesUniqueID)
        {
            // Only passes the two flags on to the helper with the design view-model. Which checks
            // they switch on is decided in the helper.
            ValidationViewModel vm = ValidationViewModelHelper.GetSystemValidationVM(_designVM, validateChildDevices, requireChildDevicesUniqueID);

            return vm;
        }

        /// <summary>
        /// Gathers child devices list data.
        /// </summary>
        /// <returns>Child devices list (view model).</returns>
        private DevicesListViewModel _GetChildDevicesListData()
        {
            // Builds a list view-model holding one item for each child device whose state calls
            // for linking or updating. Devices in any other state are left out; if there are none,
            // the list is empty.
            IEnumerable<ChildDeviceViewModel> childDevices = _designVM.GetChildDevices();

            DevicesListViewModel vm = new DevicesListViewModel();

            foreach (ChildDeviceViewModel childDevice in childDevices)
            {
                // Lists both the devices to be linked and the devices to be updated, which
                // cover the wake-up link step and the update step together.
                if ((childDevice.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeLinkedWithSN) ||
                    (childDevice.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeUpdatedWithSN))
                {
                    DeviceListItem item = new DeviceListItem(childDevice);

                    vm.Items.Add(item);
                }
            }

            return vm;
        }

        /// <summary>
        /// Starts network discovery.
        /// </summary>
        /// <param name="lqVM">Network devices link quality (view model).</param>
        /// <returns>true if ok, false if error.</returns>
        private bool _TryStartNetworkDiscovery(NetworkDevicesLinkQualityViewModel lqVM)
        {
            // The four _TryStart methods share one pattern. They resolve the coordinator's
            // endpoint, start the task only if it is found, and return false after showing an
            // error otherwise. Exceptions other than TargetEndpointException are not caught here
            // and reach the caller.
            bool ok = false;

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            try
            {
                // A null result means no endpoint was found. teResult then carries the reason
                // passed to the error dialog.
                TargetEndpointInfo teInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, coordinator, out TargetEndpointResult teResult);

                if (teInfo == null)
                {
                    // The error names the coordinator held by the discovery context, not the one
                    // fetched above.
                    DialogHelper.ShowTargetEndpointInfoError(lqVM.NetworkDiscoveryContext.Coordinator, teResult);
                }
                else
                {
                    // The task is given the shared discovery context. The wizard learns its
                    // progress through NdContext_PropertyChanged and replies through
                    // UserActionCompleted.
                    _taskService.StartNetworkDiscovery(lqVM.NetworkDiscoveryContext, teInfo);

                    ok = true;
                }
            }
            catch (TargetEndpointException ex)
            {
                // The exception message is shown as is, and ok stays false so the page change is
                // cancelled.
                DialogHelper.ShowError(ex.Message);
            }

            return ok;
        }

        /// <summary>
        /// Starts network devices programming.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <returns>true if ok, false if error.</returns>
        private bool _TryStartNetworkDevicesProgramming(NetworkDevicesProgrammingContext context)
        {
            // Same pattern as _TryStartNetworkDiscovery, except that progress comes back through
            // ProgrammingContext_PropertyChanged on the network devices programming page.
            bool ok = false;

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            try
            {
                TargetEndpointInfo teInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, coordinator, out TargetEndpointResult teResult);

                if (teInfo == null)
                {
                    DialogHelper.ShowTargetEndpointInfoError(context.Coordinator, teResult);
                }
                else
                {
                    // Starts the task on the context that _CreateNetworkDevicesUpdatePages built
                    // and subscribed.
                    _taskService.StartNetworkDevicesProgramming(context, teInfo);

                    ok = true;
                }
            }
            catch (TargetEndpointException ex)
            {
                DialogHelper.ShowError(ex.Message);
            }

            return ok;
        }

        /// <summary>
        /// Starts child devices wake-up link programming.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <returns>true if ok, false if error.</returns>
        private bool _TryStartChildDevicesWakeUpLink(ChildDevicesProgrammingContext context)
        {
            // Same pattern again, for the wake-up link page. Its context holds only devices
            // waiting to be linked.
            bool ok = false;

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            try
            {
                TargetEndpointInfo teInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, coordinator, out TargetEndpointResult teResult);

                if (teInfo == null)
                {
                    DialogHelper.ShowTargetEndpointInfoError(context.Coordinator, teResult);
                }
                else
                {
                    _taskService.StartChildDevicesWakeUpLink(context, teInfo);

                    ok = true;
                }
            }
            catch (TargetEndpointException ex)
            {
                DialogHelper.ShowError(ex.Message);
            }

            return ok;
        }

        /// <summary>
        /// Starts child devices programming.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <returns>true if ok, false if error.</returns>
        private bool _TryStartChildDevicesProgramming(ChildDevicesProgrammingContext context)
        {
            // Same pattern again, for the child update page. Its context holds only devices
            // waiting for an update.
            bool ok = false;

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            try
            {
                TargetEndpointInfo teInfo = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, coordinator, out TargetEndpointResult teResult);

                if (teInfo == null)
                {
                    DialogHelper.ShowTargetEndpointInfoError(context.Coordinator, teResult);
                }
                else
                {
                    _taskService.StartChildDevicesProgramming(context, teInfo);

                    ok = true;
                }
            }
            catch (TargetEndpointException ex)
            {
                DialogHelper.ShowError(ex.Message);
            }

            return ok;
        }

        /// <summary>
        /// Creates "flow selection" wizard page.
        /// </summary>
        /// <returns>Wizard page.</returns>
        private WizardPage _CreateFlowSelectionPage()
        {
            // The page has no DataContext set, so the flow control binds to the window's
            // BuildSystemWizardViewModel.
            WizardPage page = new WizardPage
            {
                Name = FLOW_SELECTION_PAGE_NAME,
                Title = Catalog.GetString("Flow selection"),
                Description = Catalog.GetString("Please, select wizard flow."),
                Content = new FlowSelectionControl()
            };

            return page;
        }

        /// <summary>
        /// Creates system validation wizard page.
        /// </summary>
        /// <param name="validateChildDevices">Validate child devices.</param>
        /// <param name="requireChildDevicesUniqueID">Require child devices unique ID.</param>
        /// <returns>Wizard page.</returns>
        private WizardPage _CreateSystemValidationPage(bool validateChildDevices, bool requireChildDevicesUniqueID)
        {
            // Unlike _CreateValidationPage, this page is built even when there are no errors. In
            // that case Next is enabled, and the description reports a clean result.
            WizardPage page = new WizardPage
            {
                Name = SYSTEM_VALIDATION_PAGE_NAME,
                Title = Catalog.GetString("System validation"),
                Description = "...",
                Content = new DevicesValidationControl()
            };

            ValidationViewModel vm = _GetSystemValidationData(validateChildDevices, requireChildDevicesUniqueID);

            page.DataContext = vm;

            // The description and Next both follow HasErrors. A page built with errors blocks
            // progress from the moment it appears.
            if (vm.HasErrors)
            {
                page.Description = Catalog.GetString("Please, fix errors detected to procceed.");
                page.NextEnabled = false;
            }
            else
            {
                page.Description = Catalog.GetString("No errors detected");
                page.NextEnabled = true;
            }

            return page;
        }

        /// <summary>
        /// Creates validation wizard page.
        /// </summary>
        /// <param name="validationVM">Validation (view model).</param>
        /// <param name="title">Page title.</param>
        /// <returns>Wizard page.</returns>
        private WizardPage _CreateValidationPage(ValidationViewModel validationVM, string title = null)
        {
            // Pages from here share the system validation page name. No handler switches on that
            // name, so several of them can sit in one flow.
            Debug.Assert(validationVM != null);

            // A null title falls back to the localized default. Every caller in this class relies
            // on that default.
            if (title == null)
            {
                title = Catalog.GetString("System validation");
            }

            WizardPage page = new WizardPage
            {
                Name = SYSTEM_VALIDATION_PAGE_NAME,
                Title = title,
                Description = Catalog.GetString("Please, fix errors detected to proceed."),
                NextEnabled = false,
                Content = new DevicesValidationControl()
            };

            page.DataContext = validationVM;

            return page;
        }

        /// <summary>
        /// Tries to create network setup - network discovery validation page.
        /// </summary>
        /// <returns>Wizard page or null if validation was successful.</returns>
        private WizardPage _TryCreateValidationPage_NetworkSetup_Discovery()
        {
            WizardPage page = null;

            // Returns null when validation finds nothing, so the caller adds no page.
            // Items.Count() counts by enumerating the sequence.
            ValidationViewModel vm = ValidationViewModelHelper.GetNetworkSetupValidationVM_Discovery(_designVM);

            if (vm.Items.Count() > 0)
            {
                page = _CreateValidationPage(vm);
            }

            return page;
        }

        /// <summary>
        /// Tries to create network setup - expander addition validation page.
        /// </summary>
        /// <returns>Wizard page or null if validation was successful.</returns>
        private WizardPage _TryCreateValidationPage_NetworkSetup_AddExpander()
        {
            WizardPage page = null;

            // Same rule for expander addition: a page only when there are validation items.
            ValidationViewModel vm = ValidationViewModelHelper.GetNetworkSetupValidationVM_AddExpander(_designVM);

            if (vm.Items.Count() > 0)
            {
                page = _CreateValidationPage(vm);
            }

            return page;
        }

        /// <summary>
        /// Tries to create network devices update validation page.
        /// </summary>
        /// <returns>Wizard page or null if validation was successful.</returns>
        private WizardPage _TryCreateValidationPage_NetworkDevicesUpdate()
        {
            WizardPage page = null;

            // Same rule for network device update validation.
            ValidationViewModel vm = ValidationViewModelHelper.GetNetworkDevicesUpdateValidationVM(_designVM);

            if (vm.Items.Count() > 0)
            {
                page = _CreateValidationPage(vm);
            }

            return page;
        }

        /// <summary>
        /// Tries to create wake-up link validation page.
        /// </summary>
        /// <returns>Wizard page or null if validation was successful.</returns>
        private WizardPage _TryCreateValidationPage_ChildDevicesWakeUpLink()
        {
            WizardPage page = null;

            // Same rule for wake-up link validation.
            ValidationViewModel vm = ValidationViewModelHelper.GetChildDevicesWakeUpLinkValidationVM(_designVM);

            if (vm.Items.Count() > 0)
            {
                page = _CreateValidationPage(vm);
            }

            return page;
        }

        /// <summary>
        /// Tries to create child devices updates validation page.
        /// </summary>
        /// <returns>Wizard page or null if validation was successful.</returns>
        private WizardPage _TryCreateValidationPage_ChildDevicesUpdate()
        {
            WizardPage page = null;

            // Same rule for child device update validation.
            ValidationViewModel vm = ValidationViewModelHelper.GetChildDevicesUpdateValidationVM(_designVM);

            if (vm.Items.Count() > 0)
            {
                page = _CreateValidationPage(vm);
            }

            return page;
        }

        /// <summary>
        /// Creates network discovery pages.
        /// </summary>
        /// <returns>Wizard pages.</returns>
        private IEnumerable<WizardPage> _CreateNetworkDiscoveryPages()
        {
            List<WizardPage> pages = new List<WizardPage>();

            // The three working pages share this one view-model, so data collected on the claiming
            // page is what the topology pages show and program.
            NetworkDevicesLinkQualityViewModel lqVM = _iocScope.Resolve<NetworkDevicesLinkQualityViewModel>();

            // Subscribed on every build of these pages. The matching detach happens on returning
            // to the flow selection page.
            lqVM.PropertyChanged += LqVM_PropertyChanged;
            lqVM.NetworkDiscoveryContext.PropertyChanged += NdContext_PropertyChanged;

            // The message page has Cancel and Back at their defaults. It is the last point before
            // discovery where the user can still step back or cancel.
            WizardPage messagePage = new WizardPage
            {
                Name = NETWORK_DISCOVERY_MESSAGE_PAGE_NAME,
                Title = Catalog.GetString("Network discovery"),
                Description = "...",
                Content = new WarningMessageControl(WarningMessageID.NetworkDiscovery)
            };

            pages.Add(messagePage);

            // Next starts disabled. It is enabled only by NdContext_PropertyChanged once network
            // data is collected, and the wizard then moves on by itself.
            WizardPage dataClaimingPage = new WizardPage
            {
                Name = NETWORK_DISCOVERY_DATA_CLAIMING_PAGE_NAME,
                Title = Catalog.GetString("Network discovery"),
                Description = Catalog.GetString("Data claiming phase"),
                DataContext = lqVM,
                Content = new DataClaimingControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = false
            };

            pages.Add(dataClaimingPage);

            // Next starts enabled, but _HandleNetworkDefinitionPagePathsDataChanged sets Next,
            // Cancel and Finish as soon as the page is shown.
            WizardPage topologyDefinitionPage = new WizardPage
            {
                Name = NETWORK_DISCOVERY_TOPOLOGY_DEFINITION_PAGE_NAME,
                Title = Catalog.GetString("Network discovery"),
                Description = Catalog.GetString("Topology definition phase"),
                DataContext = lqVM,
                Content = new NetworkDevicesLogicalDiagramControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = true
            };

            // Hooking Selecting makes the view-model initialize before the page is displayed.
            topologyDefinitionPage.Selecting += NetworkTopologyDefinitionPage_Selecting;

            pages.Add(topologyDefinitionPage);

            // All navigation buttons start disabled. NdContext_PropertyChanged shows Finish on
            // completion or error, and that is the only way to leave this page.
            WizardPage topologyProgrammingPage = new WizardPage
            {
                Name = NETWORK_DISCOVERY_TOPOLOGY_PROGRAMMING_PAGE_NAME,
                Title = Catalog.GetString("Network discovery"),
                Description = Catalog.GetString("Network topology programming phase"),
                DataContext = lqVM,
                Content = new TopologyProgrammingControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = false
            };

            pages.Add(topologyProgrammingPage);

            return pages;
        }

        /// <summary>
        /// Creates expander addition pages.
        /// </summary>
        /// <returns>Wizard pages.</returns>
        private IEnumerable<WizardPage> _CreateExpanderAdditionPages()
        {
            List<WizardPage> pages = new List<WizardPage>();

            // This page has no content and no DataContext, and none of the page-name handlers
            // matches its name.
            WizardPage addExpanderPage = new WizardPage
            {
                Name = NETWORK_EXPANDER_ADDITION_PAGE_NAME,
                Title = Catalog.GetString("Add expander"),
                Description = "..."
            };

            pages.Add(addExpanderPage);

            return pages;
        }

        /// <summary>
        /// Creates network devices update pages.
        /// </summary>
        /// <returns>Wizard pages.</returns>
        private IEnumerable<WizardPage> _CreateNetworkDevicesUpdatePages()
        {
            List<WizardPage> pages = new List<WizardPage>();

            // All navigation is disabled, so once programming starts, Finish shown by
            // ProgrammingContext_PropertyChanged is the only exit.
            WizardPage networkDevicesProgrammingPage = new WizardPage
            {
                Name = NETWORK_DEVICES_PROGRAMMING_PAGE_NAME,
                Title = Catalog.GetString("Network devices programming"),
                Description = "...",
                Content = new NetworkDevicesProgrammingControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = false
            };

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            IEnumerable<NetworkDeviceViewModel> networkDevices = _designVM.GetNetworkDevices();

            // A new context is built each time these pages are created. It is given the
            // coordinator, all network devices and the dispatcher service.
            NetworkDevicesProgrammingContext context = new NetworkDevicesProgrammingContext(coordinator, networkDevices, _dispatcherService);

            // Unlike the discovery subscriptions, this one has no detach. It belongs to a context
            // that is dropped when the pages are removed.
            context.PropertyChanged += ProgrammingContext_PropertyChanged;

            networkDevicesProgrammingPage.DataContext = context;

            pages.Add(networkDevicesProgrammingPage);

            return pages;
        }

        /// <summary>
        /// Creates child devices wake-up link pages.
        /// </summary>
        /// <returns>Wizard pages.</returns>
        private IEnumerable<WizardPage> _CreateChildDevicesWakeUpLinkPages()
        {
            List<WizardPage> pages = new List<WizardPage>();

            // The message page keeps Back and Cancel at their defaults, so the user can still
            // leave before the wake-up link starts.
            WizardPage messagePage = new WizardPage
            {
                Name = CHILD_DEVICES_WAKE_UP_LINK_MESSAGE_PAGE_NAME,
                Title = Catalog.GetString("Child devices wake-up link"),
                Description = "...",
                Content = new WarningMessageControl(WarningMessageID.WakeUpLink),
            };

            pages.Add(messagePage);

            WizardPage childDevicesWakeUpLinkPage = new WizardPage
            {
                Name = CHILD_DEVICES_WAKE_UP_LINK_PAGE_NAME,
                Title = Catalog.GetString("Child devices wake-up link"),
                Description = "...",
                Content = new ChildDevicesProgrammingControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = false
            };

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            // Wake-up link covers only devices to be linked. Where is deferred, so
            // Consistency is tested whenever the sequence is enumerated, not at this point.
            IEnumerable<ChildDeviceViewModel> childDevices = _designVM.GetChildDevices().Where(d => d.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeLinkedWithSN);

            // Parent network devices are computed from the filtered child devices. Only the
            // parents of devices waiting to be linked are included.
            IEnumerable<NetworkDeviceViewModel> parentNetworkDevices = _designVM.GetParentNetworkDevices(childDevices);

            // The context gets coordinator, children, parents and dispatcher.
            // _TryStartChildDevicesWakeUpLink later hands it to the task service.
            ChildDevicesProgrammingContext context = new ChildDevicesProgrammingContext(coordinator, childDevices, parentNetworkDevices, _dispatcherService);

            context.PropertyChanged += ProgrammingContext_PropertyChanged;

            childDevicesWakeUpLinkPage.DataContext = context;

            pages.Add(childDevicesWakeUpLinkPage);

            return pages;
        }

        /// <summary>
        /// Creates child devices update pages.
        /// </summary>
        /// <returns>Wizard pages.</returns>
        private IEnumerable<WizardPage> _CreateChildDevicesUpdatePages()
        {
            List<WizardPage> pages = new List<WizardPage>();

            // There is no message page before this step, so the user goes straight from the
            // previous page into programming.
            WizardPage childDevicesUpdatePage = new WizardPage
            {
                Name = CHILD_DEVICES_UPDATE_PAGE_NAME,
                Title = Catalog.GetString("Child devices update"),
                Description = "...",
                Content = new ChildDevicesProgrammingControl(),
                CancelEnabled = false,
                BackEnabled = false,
                NextEnabled = false
            };

            CoordinatorViewModel coordinator = _designVM.GetCoordinator();

            // The update step covers only devices to be updated. The filter is deferred, as in the
            // wake-up link pages.
            IEnumerable<ChildDeviceViewModel> childDevices = _designVM.GetChildDevices().Where(d => d.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeUpdatedWithSN);

            // As for the wake-up link, parents are derived from the filtered devices, here the
            // ones waiting for an update.
            IEnumerable<NetworkDeviceViewModel> parentNetworkDevices = _designVM.GetParentNetworkDevices(childDevices);

            ChildDevicesProgrammingContext context = new ChildDevicesProgrammingContext(coordinator, childDevices, parentNetworkDevices, _dispatcherService);

            // The same handler serves both child device pages; it tells them apart by the selected
            // page's name.
            context.PropertyChanged += ProgrammingContext_PropertyChanged;

            childDevicesUpdatePage.DataContext = context;

            pages.Add(childDevicesUpdatePage);

            return pages;
        }

        /// <summary>
        /// Handles network definition page paths data changed event.
        /// </summary>
        /// <param name="page">Topology definition page.</param>
        /// <param name="bsVM">Build system wizard (view model).</param>
        private void _HandleNetworkDefinitionPagePathsDataChanged(WizardPage page, BuildSystemWizardViewModel bsVM, NetworkDevicesLinkQualityViewModel lqVM)
        {
            Debug.Assert(page != null);
            Debug.Assert(bsVM != null);
            Debug.Assert(bsVM != null);

            // Sets Description, Next, Cancel and Finish from the path state. Next is allowed only
            // for an acceptable topology with no pending modifications. Every failure state
            // disables Next and Cancel and shows Finish, and WizardControl_Finish then aborts the
            // procedure.
            if (lqVM.HasAllPrimaryPaths)
            {
                // The double-path requirement matters only when all primary paths exist. Without
                // them, the branches further down apply.
                if (bsVM.RequireDoublePath)
                {
                    if (lqVM.HasAllSecondaryPaths)
                    {
                        page.Description = Catalog.GetString("Double paths available (required)");
                        // Pending modifications block Next. Example: double paths present with
                        // HasModificationsPending true leaves Next disabled but Cancel enabled.
                        page.NextEnabled = !lqVM.HasModificationsPending;
                        page.CancelEnabled = true;
                        page.FinishVisible = false;
                    }
                    else
                    {
                        page.Description = Catalog.GetString("No valid double paths available (required)");

                        // With modifications pending, Finish is offered and no question is asked.
                        if (lqVM.HasModificationsPending)
                        {
                            page.NextEnabled = false;
                            page.CancelEnabled = false;
                            page.FinishVisible = true;
                        }
                        else
                        {
                            // Example: RequireDoublePath true, secondary paths missing, nothing
                            // pending. OK enables Next and Cancel. Refusing shows Finish, and
                            // WizardControl_Finish then sets AbortProcedure because secondary
                            // paths are incomplete.
                            string message = Catalog.GetString("No valid double paths available.\nDo you accept single paths only?");
                            bool ok = _dialogService.AskQuestion(message, "", DialogButtons.OKCancel, DialogImage.Question);
                            if (ok)
                            {
                                page.NextEnabled = true;
                                page.CancelEnabled = true;
                                page.FinishVisible = false;
                            }
                            else
                            {
                                page.NextEnabled = false;
                                page.CancelEnabled = false;
                                page.FinishVisible = true;
                            }
                        }
                    }
                }
                else
                {
                    // When double paths are not required, secondary paths change only the
                    // description. Next still depends only on pending modifications.
                    if (lqVM.HasAllSecondaryPaths)
                        page.Description = Catalog.GetString("Double paths available (not required)");
                    else
                        page.Description = Catalog.GetString("Double paths not available (not required)");

                    page.NextEnabled = !lqVM.HasModificationsPending;
                    page.CancelEnabled = true;
                    page.FinishVisible = false;
                }
            }
            else if (lqVM.ExceedsMaxHops)
            {
                page.Description = Catalog.GetString("No valid routing strategy available with 8 hops or less");
                page.NextEnabled = false;
                page.CancelEnabled = false;
                page.FinishVisible = true;
            }
            else
            {
                page.Description = Catalog.GetString("No valid paths available");
                page.NextEnabled = false;
                page.CancelEnabled = false;
                page.FinishVisible = true;
            }
        }
    }
}
