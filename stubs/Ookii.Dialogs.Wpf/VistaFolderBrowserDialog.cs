// Stand-in for Ookii.Dialogs.Wpf (not served here): the folder picker DialogHelper creates. It hands
// on to the framework's own folder browser (System.Windows.Forms.FolderBrowserDialog).
using System;
using System.Windows;
using System.Windows.Interop;

namespace Ookii.Dialogs.Wpf;

public class VistaFolderBrowserDialog
{
    public Environment.SpecialFolder RootFolder { get; set; } = Environment.SpecialFolder.Desktop;

    /// <summary>
    /// The framework's folder browser picks one folder; only false is honoured.
    /// </summary>
    public bool Multiselect { get; set; }

    public string SelectedPath { get; set; } = string.Empty;

    public bool? ShowDialog(Window owner)
    {
        using var dialog = new System.Windows.Forms.FolderBrowserDialog
        {
            RootFolder = RootFolder,
            SelectedPath = SelectedPath,
        };

        System.Windows.Forms.DialogResult result = owner is null
            ? dialog.ShowDialog()
            : dialog.ShowDialog(new OwnerHandle(new WindowInteropHelper(owner).Handle));

        if (result != System.Windows.Forms.DialogResult.OK)
        {
            return false;
        }

        SelectedPath = dialog.SelectedPath;
        return true;
    }

    private sealed class OwnerHandle : System.Windows.Forms.IWin32Window
    {
        public OwnerHandle(IntPtr handle) => Handle = handle;

        public IntPtr Handle { get; }
    }
}
