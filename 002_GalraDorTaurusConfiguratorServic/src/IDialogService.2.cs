/*
 * Gives services a way to reach the user through dialogs without depending on a UI toolkit: plain
 * messages, warnings and errors, questions, pickers for a system or a device behaviour, credential
 * entry, and a save prompt for PDF files.
 */
using System;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IDialogService
    {
        void ShowMessage(String message, String title = "");
        /// <summary>
        /// Defaults to a Yes/No question with the question image, and the title defaults to empty.
        /// </summary>
        Boolean AskQuestion(String message, String title = "", DialogButtons buttons = DialogButtons.YesNo, DialogImage image = DialogImage.Question);

        Boolean? AskQuestionOptional(String message, String title = "");

        void ShowWarning(String message, String title = "");
        void ShowError(String message, String title = "");

        SystemViewModel ShowSelectSystemDialog(IEnumerable<SystemViewModel> systems, String message = null);

        DeviceIdentifier ShowSelectDeviceBehaviorDialog(IEnumerable<DeviceIdentifier> identifiers);

        bool ShowEnterNetworkDeviceCredentialsDialog(out UInt16 passwordView, out UInt16 passwordEdit);

        /// <summary>
        /// Each of the five values passed in has a matching out parameter, and the two show flags
        /// are inputs only.
        /// </summary>
        bool ShowEnterNetworkDeviceRemoteCredentialsDialog(Byte syscode, String uniqueID, Byte radioAddress, RadioChannel channelA, RadioChannel channelB, bool showAddress, bool showUUID,
                                                           out Byte syscodeOut, out String uniqueIDOut, out Byte radioAddressOut, out RadioChannel channelAOut, out RadioChannel channelBOut);

        String ShowSavePDFDialog(String initialDirectory, String fileName);
    }
}
