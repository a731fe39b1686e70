/*
 * Extension methods that classify child-device update results as success or failure and give a
 * localized message for each. Both methods handle the same nine named codes, five counted as
 * success and four as failure. Both throw ArgumentException for any other value, so a raw byte
 * cast to the enum that matches no member is never reported as either outcome.
 */
using System;

using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice;
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public static class ProcedureResultHelper
    {
        /// <summary>
        /// Returns true for all five Success_ members and false for all four Failed_ members.
        /// </summary>
        public static bool IsSuccess(this ProcedureResult_UpdateChildDevice result)
        {
            switch (result)
            {
                case ProcedureResult_UpdateChildDevice.Success_Completed:
                case ProcedureResult_UpdateChildDevice.Success_DeviceNull:
                case ProcedureResult_UpdateChildDevice.Success_NoChanges:
                case ProcedureResult_UpdateChildDevice.Success_OnlyFlashUpdated:
                case ProcedureResult_UpdateChildDevice.Success_ExpUpdateCompleted:
                    return true;
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoLink:
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoReply:
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderNoReply:
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderFailed:
                    return false;
                default:
                    break;
            }

            // Reached only for values outside the nine listed members, such as an unnamed raw
            // result byte cast to the enum.
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }

        /// <summary>
        /// ProcedureException_UpdateChildDevice also uses this to build its message, so these texts
        /// appear in thrown exceptions too.
        /// </summary>
        public static string GetMessage(this ProcedureResult_UpdateChildDevice result)
        {
            switch (result)
            {
                case ProcedureResult_UpdateChildDevice.Success_Completed:
                    return GettextHelper.Catalog.GetString("Success");
                case ProcedureResult_UpdateChildDevice.Success_DeviceNull:
                    return GettextHelper.Catalog.GetString("Child device is null");
                case ProcedureResult_UpdateChildDevice.Success_NoChanges:
                    return GettextHelper.Catalog.GetString("No changes in child device parameters");
                case ProcedureResult_UpdateChildDevice.Success_OnlyFlashUpdated:
                    return GettextHelper.Catalog.GetString("Only flash memory has been updated");
                case ProcedureResult_UpdateChildDevice.Success_ExpUpdateCompleted:
                    return GettextHelper.Catalog.GetString("Only expander has been updated");
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoLink:
                    return GettextHelper.Catalog.GetString("No link with child device");
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoReply:
                    return GettextHelper.Catalog.GetString("No answer from child device");
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderNoReply:
                    return GettextHelper.Catalog.GetString("No answer from expander");
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderFailed:
                    return GettextHelper.Catalog.GetString("No answer from child device to expander");
                default:
                    break;
            }

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }
    }
}
