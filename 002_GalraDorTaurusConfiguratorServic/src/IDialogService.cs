/*
 * Abstracts the dialogs that services need: plain messages, yes/no questions, and pickers for a
 * system, a device behaviour, credentials and a PDF save path.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IDialogService
    {
        void ShowMessage(string message, string title = "");
        bool AskQuestion(string message, string title = "", DialogButtons buttons = DialogButtons.YesNo, DialogImage image = DialogImage.Question);
        /// <summary>
        /// The nullable result allows a third answer besides yes and no.
        /// </summary>
        bool? AskQuestionOptional(string message, string title = "");
        void ShowWarning(string message, string title = "");
        void ShowError(string message, string title = "");

        SystemViewModel ShowSelectSystemDialog(IEnumerable<SystemViewModel> systems, string message = null);
        DeviceIdentifier ShowSelectDeviceBehaviorDialog(IEnumerable<DeviceIdentifier> identifiers);
        bool ShowEnterNetworkDeviceCredentialsDialog(out ushort passwordView, out ushort passwordEdit);
        /// <summary>
        /// Current values go in and edited values come back through the matching out parameters.
        /// showAddress and showUUID choose which fields are shown.
        /// </summary>
        bool ShowEnterNetworkDeviceRemoteCredentialsDialog(byte syscode, string uniqueID, byte radioAddress, RadioChannel channelA, RadioChannel channelB, bool showAddress, bool showUUID, out byte syscodeOut, out string uniqueIDOut, out byte radioAddressOut, out RadioChannel channelAOut, out RadioChannel channelBOut);
        string ShowSavePDFDialog(string initialDirectory, string fileName);
    }
}
