/*
 * Lets callers show message boxes, questions, file pickers and custom selection dialogs by running
 * each one inside PlatformServices.Dispatcher.InvokeOnUI. The dialog's answer is written to a
 * local that the delegate captures, and that local is returned after the call, so it holds the
 * answer only if InvokeOnUI waits for the delegate to finish. Message boxes and the PDF save
 * dialog are built by the static DialogHelper. The system and device-behavior selectors are
 * resolved from a child Autofac scope tagged "dialog", which is disposed once the dialog closes.
 */
using System.Collections.Generic;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.View.Dialogs;
using GalraDor.TaurusConfigurator.WPF.View.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Dialogs;
using Autofac;
using Microsoft.Win32;

namespace GalraDor.TaurusConfigurator.WPF.Services
{
  public class DialogService : IDialogService
  {
    #region Fields

    /// <summary>
    /// The IOC scope.
    /// </summary>
    private readonly ILifetimeScope _iocScope;

    #endregion

    #region Methods

    /// <summary>
    /// Debug builds assert that DialogHelper found a window. Release builds return its result as
    /// is, so a caller may still get null.
    /// </summary>
    private static Window _TryGetActiveWindow()
    {
      var window = DialogHelper.TryGetActiveWindow();
      System.Diagnostics.Debug.Assert(window is not null);
      return window;
    }

    #endregion

    /// <summary>
    /// The scope is kept for the object's lifetime and is the parent of every per-dialog scope
    /// opened below.
    /// </summary>
    public DialogService(ILifetimeScope iocScope)
    {
      System.Diagnostics.Debug.Assert(iocScope is not null);
      _iocScope = iocScope;
    }

    #region Message dialogs

    /// <summary>
    /// Unlike the other message methods, this one leaves the empty-title default to
    /// DialogHelper.ShowMessage.
    /// </summary>
    public void ShowMessage(string message, string title = "")
    {
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               DialogHelper.ShowMessage(message, title);
                                             });
    }

    /// <summary>
    /// An empty or whitespace title becomes the fixed default title before the UI call. The helper
    /// repeats that check, so the result is the same either way.
    /// </summary>
    public bool AskQuestion(string message, string title = "", DialogButtons buttons = DialogButtons.YesNo, DialogImage image = DialogImage.Question)
    {
      if (string.IsNullOrWhiteSpace(title))
        title = "sygNEX";

      // Starts as false, so a closed or unanswered dialog, or a delegate that never ran, reads as
      // "no".
      bool answer = false;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               answer = DialogHelper.AskQuestion(message, title, buttons, image);
                                             });
      return answer;
    }

    /// <summary>
    /// Yes gives true, No gives false, and Cancel or closing the box gives null;
    /// DialogHelper.AskQuestionOptional does that mapping.
    /// </summary>
    public bool? AskQuestionOptional(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
        title = "sygNEX";

      // Null is also what the caller gets if the delegate never assigns an answer.
      bool? answer = null;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               answer = DialogHelper.AskQuestionOptional(message, title);
                                             });
      return answer;
    }

    public void ShowWarning(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
        title = "sygNEX";

      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               DialogHelper.ShowWarning(message, title);
                                             });
    }

    public void ShowError(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
        title = "sygNEX";

      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               DialogHelper.ShowError(message, title);
                                             });
    }
    #endregion

    #region System selector

    /// <summary>
    /// Returns the system selected in the view model only when the dialog closes with a true
    /// result; cancelling or closing it returns null.
    /// </summary>
    public SystemViewModel? ShowSelectSystemDialog(IEnumerable<SystemViewModel> systems, string? message = null)
    {
      SystemViewModel? selectedSystem = null;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               // Each call opens its own "dialog" scope, so the
                                               // dialog instance and anything resolved with it are
                                               // released when the using block ends.
                                               using (ILifetimeScope iocScopeDialog = _iocScope.BeginLifetimeScope("dialog"))
                                               {
                                                 var dialog = iocScopeDialog.Resolve<SystemSelectorDialog>();
                                                 var viewModel = new SystemSelectorViewModel(systems)
                                                                 {
                                                                   Message = message
                                                                 };
                                                 dialog.DataContext = viewModel;
                                                 // Making the active window the owner keeps the
                                                 // selector above it; the view model is set as
                                                 // DataContext before the dialog is shown.
                                                 dialog.Owner = _TryGetActiveWindow();
                                                 if (dialog.ShowDialog() == true)
                                                 {
                                                   selectedSystem = viewModel.SelectedSystem;
                                                 }
                                               }
                                             });
      return selectedSystem;
    }

    /// <summary>
    /// Unlike the system selector, this dialog gets no Owner.
    /// </summary>
    public DeviceIdentifier ShowSelectDeviceBehaviorDialog(IEnumerable<DeviceIdentifier> identifiers)
    {
      // Stays default(DeviceIdentifier) when the user cancels, so callers must treat the default
      // value as "nothing chosen".
      DeviceIdentifier selectedIdentifier = default;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               using (ILifetimeScope iocScopeDialog = _iocScope.BeginLifetimeScope("dialog"))
                                               {
                                                 var dialog = iocScopeDialog.Resolve<DeviceBehaviorSelectorDialog>();
                                                 var viewModel = new DeviceBehaviorSelectorViewModel(identifiers);
                                                 dialog.DataContext = viewModel;
                                                 if (dialog.ShowDialog() == true)
                                                 {
                                                   selectedIdentifier = viewModel.SelectedIdentifier;
                                                 }
                                               }
                                             });
      return selectedIdentifier;
    }
    #endregion

    #region Device credentials

    /// <summary>
    /// Out parameters cannot be captured in a lambda, so the dialog's values go through the two
    /// temporaries and are copied to the out parameters after the UI call.
    /// </summary>
    public bool ShowEnterNetworkDeviceCredentialsDialog(out ushort passwordView, out ushort passwordEdit)
    {
      bool result = false;
      ushort tempPasswordView = 0;
      ushort tempPasswordEdit = 0;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               var dialog = new NetworkDeviceCredentialsDialog();
                                               if (dialog.ShowDialog() == true)
                                               {
                                                 result = true;
                                               }
                                               // Both passwords are read whether or not the dialog
                                               // was confirmed, so on cancel the out values are
                                               // whatever the dialog held when it closed. Only the
                                               // return value says whether to use them.
                                               tempPasswordView = dialog.PasswordView;
                                               tempPasswordEdit = dialog.PasswordEdit;
                                             });
      passwordView = tempPasswordView;
      passwordEdit = tempPasswordEdit;
      return result;
    }
    #endregion

    #region Remote device credentials

    /// <summary>
    /// Each out value is either what the user confirmed or the matching input value. The show flags
    /// only go to the dialog's constructor; they do not change which values come back.
    /// </summary>
    public bool ShowEnterNetworkDeviceRemoteCredentialsDialog(byte syscode, string uniqueID, byte radioAddress, RadioChannel channelA, RadioChannel channelB, bool showAddress, bool showUUID, out byte syscodeOut, out string uniqueIDOut, out byte radioAddressOut, out RadioChannel channelAOut, out RadioChannel channelBOut)
    {
      NetworkDeviceRemoteCredentialsViewModel? tempResult = null;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               // The view model is filled from the inputs before
                                               // ShowDialog, so the dialog opens with the current
                                               // values already shown.
                                               var dialog = new NetworkDeviceRemoteCredentialsDialog(showAddress, showUUID);
                                               dialog.ViewModel.UniqueIDString = uniqueID;
                                               dialog.ViewModel.SystemCode = syscode;
                                               dialog.ViewModel.Address = radioAddress;
                                               dialog.ViewModel.ChannelA = channelA;
                                               dialog.ViewModel.ChannelB = channelB;
                                               if (dialog.ShowDialog() == true)
                                               {
                                                 // Only a confirmed dialog keeps its view model;
                                                 // tempResult stays null on cancel, and that null
                                                 // drives both the fallbacks and the false return.
                                                 tempResult = dialog.ViewModel;
                                               }
                                             });
      // On cancel the values passed in come back unchanged; the view model holds the values the
      // user entered.
      syscodeOut = tempResult?.SystemCode ?? syscode;
      uniqueIDOut = tempResult?.UniqueIDString ?? uniqueID;
      radioAddressOut = tempResult?.Address ?? radioAddress;
      channelAOut = tempResult?.ChannelA ?? channelA;
      channelBOut = tempResult?.ChannelB ?? channelB;
      return tempResult != null;
    }
    #endregion

    #region PDF report

    /// <summary>
    /// Returns the full path the user picked, or null when the dialog is cancelled. AddExtension in
    /// the helper adds ".pdf" when the name has no extension.
    /// </summary>
    public string ShowSavePDFDialog(string initialDirectory, string fileName)
    {
      string? selectedFilePath = null;
      PlatformServices.Dispatcher.InvokeOnUI(() =>
                                             {
                                               SaveFileDialog dialog = DialogHelper.CreateSavePDFDialog(initialDirectory, fileName);
                                               Window? window = _TryGetActiveWindow();
                                               // The active window is passed as owner so the file
                                               // dialog opens above it.
                                               if (dialog.ShowDialog(window) == true)
                                                 selectedFilePath = dialog.FileName;
                                             });
      return selectedFilePath;
    }
    #endregion

  }
}
