using System;
using System.Collections.Generic;
using System.Windows;
using GetText;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Communication;
using Microsoft.Win32;
using Ookii.Dialogs.Wpf;

namespace GalraDor.TaurusConfigurator.WPF.Services
{
  /// <summary>
  /// Helper for messages and input dialogs.
  /// </summary>
  public static class DialogHelper
  {
    #region Window

    /// <summary>
    /// Returns the WPF window that is currently active.
    /// </summary>
    public static Window TryGetActiveWindow()
    {
      // Stays null when the application has no windows whose type is in the GalraDor namespace, or
      // when every such window owns other windows; callers must handle a null result.
      Window? activeWindow = null;
      List<Window> applicationWindows = new List<Window>();

      // Application.Current is assumed to exist here, so this only works inside a running WPF
      // application.
      foreach (Window window in Application.Current.Windows)
      {
        // prefer windows of application, exclude toast windows
        if (window.GetType().FullName!.StartsWith("GalraDor"))
        {
          // The filter keys on the full type name, so renaming the namespace of a window class
          // drops it from the candidates.
          applicationWindows.Add(window);
        }
      }

      // Only the first active window in enumeration order is taken, so at most one candidate is
      // picked.
      foreach (Window window in applicationWindows)
      {
        // prefer active windows
        if (window.IsActive)
        {
          activeWindow = window;
          break;
        }
      }

      // The fallback skips windows that own others, because such a window is most likely covered
      // by its owned dialog.
      if (activeWindow is null)
      {
        // use first application window if none is active
        foreach (Window window in applicationWindows)
        {
          // prefer windows without owned windows
          if (window.OwnedWindows.Count == 0)
          {
            // bring the window to top, it can stay behind other windows
            window.Activate();
            // Activate is called before returning so a dialog shown over this window does not end
            // up hidden behind other applications.
            activeWindow = window;
            break;
          }
        }
      }
      return activeWindow;
    }

    #endregion

    #region Dialogs

    /// <summary>
    /// Prepare file dialog to save a report
    /// </summary>
    /// <param name="fileName">file name</param>
    public static SaveFileDialog CreateSavePDFDialog(string initialDirectory, string fileName)
    {
      // The asserts run only in debug builds; in release a null path or name is passed on to the
      // dialog unchecked.
      System.Diagnostics.Debug.Assert(initialDirectory is not null);
      System.Diagnostics.Debug.Assert(fileName is not null);

      // AddExtension appends the filter extension when the user types a name without one, so
      // "report" is saved as "report.pdf".
      SaveFileDialog dialog = new SaveFileDialog
                              {
                                Filter = GettextHelper.Catalog.GetString("PDF files") + " (*.pdf)|*.pdf",
                                InitialDirectory = initialDirectory,
                                FileName = fileName,
                                AddExtension = true
                              };
      return dialog;
    }

    /// <summary>
    /// Prepare file dialog to save a site file
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <param name="filter">file filter</param>
    public static SaveFileDialog CreateSaveSiteFileDialog(string initialDirectory, string fileName, string filter)
    {
      System.Diagnostics.Debug.Assert(initialDirectory is not null);
      System.Diagnostics.Debug.Assert(fileName is not null);

      // The caller supplies the filter in the "label|pattern" form the file dialog expects; a
      // malformed string makes the dialog throw when the filter is set.
      SaveFileDialog dialog = new SaveFileDialog
                              {
                                Filter = filter,
                                InitialDirectory = initialDirectory,
                                FileName = fileName,
                                AddExtension = true
                              };
      return dialog;
    }

    /// <summary>
    /// Returns file open dialog for FCP settings files.
    /// </summary>
    /// <returns></returns>
    public static OpenFileDialog CreateOpenFCPSettingsFileDialog(string initialDirectory)
    {
      System.Diagnostics.Debug.Assert(initialDirectory is not null);

      // No filter is set, so every file type can be picked.
      OpenFileDialog dialog = new OpenFileDialog
                              {
                                Title = GettextHelper.Catalog.GetString("Select a FCP settings file..."),
                                // for showing previous directory
                                InitialDirectory = initialDirectory,
                              };
      return dialog;
    }

    /// <summary>
    /// Returns file open dialog for site files.
    /// </summary>
    public static OpenFileDialog CreateOpenSiteFileDialog(string initialDirectory)
    {
      System.Diagnostics.Debug.Assert(initialDirectory is not null);

      OpenFileDialog dialog = new OpenFileDialog
                              {
                                Filter = GettextHelper.Catalog.GetString("Taurus site files") + " (*.tsf)|*.tsf",
                                InitialDirectory = initialDirectory,
                                Multiselect = false,
                              };
      return dialog;
    }

    /// <summary>
    /// Returns file open dialog to choose an image.
    /// </summary>
    public static OpenFileDialog CreateOpenImageDialog(string initialDirectory)
    {
      System.Diagnostics.Debug.Assert(initialDirectory is not null);

      // The first entry combines all three patterns and is the filter selected when the dialog
      // opens.
      List<string> filters = new List<string>
                             {
                               GettextHelper.Catalog.GetString("Image Files") + " (*.png;*.jpg;*.bmp)|*.png;*.jpg;*.bmp",
                               GettextHelper.Catalog.GetString("PNG files") + " (*.png)|*.png",
                               GettextHelper.Catalog.GetString("JPEG files") + " (*.jpg)|*.jpg",
                               GettextHelper.Catalog.GetString("BMP files") + " (*.bmp)|*.bmp"
                             };
      OpenFileDialog dialog = new OpenFileDialog
                              {
                                Filter = string.Join("|", filters),
                                InitialDirectory = initialDirectory,
                                Multiselect = false,
                              };
      return dialog;
    }

    /// <summary>
    /// Provide the file open dialog. For showing the previous directory.
    /// </summary>
    /// <returns></returns>
    public static OpenFileDialog CreateOpenFileDialog(string initialDirectory)
    {
      System.Diagnostics.Debug.Assert(initialDirectory is not null);

      OpenFileDialog dialog = new OpenFileDialog
                              {
                                // for showing previous directory
                                InitialDirectory = initialDirectory,
                                Multiselect = false,
                              };
      return dialog;
    }

    /// <summary>
    /// Provide vista folder browser dialog.
    /// </summary>
    /// <param name="initialDirectory"></param>
    /// <returns></returns>
    public static VistaFolderBrowserDialog CreateSelectDirectoryDialog(Environment.SpecialFolder initialDirectory)
    {
      // RootFolder is a special folder, not a path, so this dialog cannot start from a previously
      // used directory.
      var dialog = new VistaFolderBrowserDialog
                   {
                     RootFolder = initialDirectory,
                     Multiselect = false,
                   };
      return dialog;
    }
    #endregion

    #region Message boxes

    /// <summary>
    /// Shows a message dialog on top of the current active dialog.
    /// </summary>
    public static void ShowMessage(string message, string title = "")
    {
      // A blank or whitespace-only title falls back to the product name; every message box method
      // here applies the same rule.
      if (string.IsNullOrWhiteSpace(title))
      {
        title = "sygNEX";
      }

      // With no active window the box is shown unowned and may appear behind the application.
      var activeWindow = TryGetActiveWindow();
      if (activeWindow is not null)
        MessageBox.Show(activeWindow, message, title, MessageBoxButton.OK, MessageBoxImage.Information);
      else
        MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// Shows a question dialog on top of the current active dialog.
    /// </summary>
    /// <param name="message">message of question</param>
    /// <param name="title">TItle of the dialog</param>
    /// <param name="buttons">Which buttons to show</param>
    /// <param name="image">Image to show on the dialog</param>
    /// <returns>True if the user clicked on ok or yes, otherwise false</returns>
    public static bool AskQuestion(string message, string title = "", DialogButtons buttons = DialogButtons.YesNo, DialogImage image = DialogImage.Question)
    {
      if (string.IsNullOrWhiteSpace(title))
      {
        title = "sygNEX";
      }

      bool answer;
      Window? activeWindow = TryGetActiveWindow();
      // DialogButtons and DialogImage are cast directly, so their numeric values must match
      // MessageBoxButton and MessageBoxImage.
      MessageBoxButton translatedButtons = (MessageBoxButton)buttons;
      // Cancel is the default result for OK/Cancel and Yes/No/Cancel, so pressing Escape or
      // closing the box counts as a refusal.
      var defaultResult = (translatedButtons == MessageBoxButton.YesNo) ? MessageBoxResult.No : MessageBoxResult.Cancel;
      var translatedImage = (MessageBoxImage)image;
      MessageBoxResult result;
      if (activeWindow is not null)
        result = MessageBox.Show(activeWindow, message, title, translatedButtons, translatedImage, defaultResult);
      else
        result = MessageBox.Show(message, title, translatedButtons, translatedImage, defaultResult);
      // Every result other than OK or Yes, including Cancel and None, maps to false.
      switch (result)
      {
        case MessageBoxResult.OK:
        case MessageBoxResult.Yes:
          answer = true;
          break;

        default:
          answer = false;
          break;
      }
      return answer;
    }

    /// <summary>
    /// Shows a yes/no/cancel question dialog on top of the current active dialog.
    /// </summary>
    /// <param name="message">Message to show on the dialog</param>
    /// <param name="title">Title of the dialog</param>
    /// <returns>True on yes, false on no, NULL on cancel</returns>
    public static bool? AskQuestionOptional(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
      {
        title = "sygNEX";
      }

      bool? answer;
      Window? activeWindow = TryGetActiveWindow();
      MessageBoxResult result;
      if (activeWindow is not null)
        result = MessageBox.Show(activeWindow, message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
      else
        result = MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
      switch (result)
      {
        case MessageBoxResult.OK:
        case MessageBoxResult.Yes:
          answer = true;
          break;

        // Only an explicit No gives false; Cancel, closing the box or None all map to null.
        case MessageBoxResult.No:
          answer = false;
          break;

        default:
          answer = null;
          break;
      }
      return answer;
    }

    /// <summary>
    /// Shows a warning message dialog on top of the current active dialog.
    /// </summary>
    public static void ShowWarning(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
      {
        title = "sygNEX";
      }

      var activeWindow = TryGetActiveWindow();
      if (activeWindow is not null)
        MessageBox.Show(activeWindow, message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
      else
        MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    /// <summary>
    /// Shows an error message dialog on top of the current active dialog.
    /// </summary>
    public static void ShowError(string message, string title = "")
    {
      if (string.IsNullOrWhiteSpace(title))
      {
        title = "sygNEX";
      }

      Window? activeWindow = TryGetActiveWindow();
      if (activeWindow is not null)
        MessageBox.Show(activeWindow, message, title, MessageBoxButton.OK, MessageBoxImage.Error);
      else
        MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    /// <summary>
    /// Shows an info box for a security validation error
    /// </summary>
    public static void ShowTargetEndpointInfoError(NetworkDeviceViewModel device, TargetEndpointResult result)
    {
      // The result value only chooses between the message with and without the UniqueID; every
      // result other than Error_UnknownDeviceConnected names the UniqueID.
      string message = string.Empty;
      if (DeviceIdentifierHelper.IsCoordinator(device.Identifier))
      {
        if (result == TargetEndpointResult.Error_UnknownDeviceConnected)
        {
          message = GettextHelper.Catalog.GetString("No coordinator device found");
        }
        else
        {
          message = GettextHelper.Catalog.GetString("No coordinator device found with UniqueID='{0}'", device.UniqueIDString);
        }
      }
      else
      {
        if (result == TargetEndpointResult.Error_UnknownDeviceConnected)
        {
          message = GettextHelper.Catalog.GetString("No network device found");
        }
        else
        {
          message = GettextHelper.Catalog.GetString("No network device found with UniqueID='{0}'", device.UniqueIDString);
        }
      }

      ShowError(message);
    }
    #endregion
  }
}
