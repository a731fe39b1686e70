/*
 * Hosts the system editor in a dialog. The IoC constructor resolves the communication and
 * background-task services and a SystemEditorViewModel, makes the view model the DataContext, and
 * handles its acquire-system and change-password requests. Each request asks for a target endpoint
 * and passes the work to the task service only if an endpoint comes back. The system is then
 * refreshed in either case. The parameterless constructor only builds and localizes the UI and
 * leaves both services null.
 */
using System;
using System.Diagnostics;
using System.Windows;

using Autofac;

using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  public partial class SystemsDialog
  {
    #region Attributes

    private ICommunicationService _communicationService;
    private IBackgroundTaskService _taskService;

    #endregion


    #region Constructors

    public SystemsDialog()
    {
      InitializeComponent();

      ApplyLocalization();
    }


    public SystemsDialog(ILifetimeScope iocScope)
      : this()
    {
      Debug.Assert(iocScope != null);

      _communicationService = iocScope.Resolve<ICommunicationService>();
      _taskService = iocScope.Resolve<IBackgroundTaskService>();

      SystemEditorViewModel systemVM = iocScope.Resolve<SystemEditorViewModel>();

      // The dialog's DataContext is inherited by the embedded editor control, which reads this
      // view model from it.
      DataContext = systemVM;

      systemVM.RequestAcquireSystem += SystemEditorViewModel_RequestAcquireSystem;
      systemVM.RequestChangePassword += SystemEditorVM_RequestChangePassword;
    }
    #endregion


    #region Methods

    private void SystemEditorViewModel_RequestAcquireSystem(object sender, EventArgs e)
    {
      Debug.WriteLine("SystemsDialog: SystemEditorViewModel_RequestAcquireSystem()");
      if (DataContext is SystemEditorViewModel systemVM)
      {
        TargetEndpointInfo tai = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, true);
        // With no endpoint info, acquisition is skipped but RefreshSystem still runs.
        if (tai != null)
        {
          _taskService.AcquireSystem(tai);
        }
        systemVM.RefreshSystem();
      }
    }


    private void SystemEditorVM_RequestChangePassword(object sender, EventArgs e)
    {
      if (DataContext is SystemEditorViewModel systemVM)
      {
        TargetEndpointInfo tai = CommunicationDeviceHelperWpf.GetTargetEndpointInfo(_communicationService, true);
        if (tai != null)
        {
          // Uses CurrentSystem, so the passwords of the system currently loaded are the ones
          // changed.
          _taskService.ChangeSystemPasswords(systemVM.CurrentSystem, tai);
        }
        systemVM.RefreshSystem();
      }
    }


    protected override void ApplyLocalization()
    {
      Title = GettextHelper.Catalog.GetString("System");
    }
    #endregion
  }
}
