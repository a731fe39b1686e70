/*
 * Exception for a child device update result; it stores the code along with message text shared
 * with ProcedureResultHelper.
 */
using System;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
    public class ProcedureException_UpdateChildDevice : ProcedureException
    {
        public ProcedureResult_UpdateChildDevice Result { get; private set; }

        /// <summary>
        /// Unlike the other procedure exceptions, this also accepts success codes, so one can be
        /// built for Success_Completed. Only codes outside the nine named members throw.
        /// </summary>
        private static string _GetMessage(ProcedureResult_UpdateChildDevice result)
        {
            switch (result)
            {
                case ProcedureResult_UpdateChildDevice.Success_Completed:
                case ProcedureResult_UpdateChildDevice.Success_DeviceNull:
                case ProcedureResult_UpdateChildDevice.Success_NoChanges:
                case ProcedureResult_UpdateChildDevice.Success_OnlyFlashUpdated:
                case ProcedureResult_UpdateChildDevice.Success_ExpUpdateCompleted:
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoLink:
                case ProcedureResult_UpdateChildDevice.Failed_DeviceNoReply:
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderNoReply:
                case ProcedureResult_UpdateChildDevice.Failed_ExpanderFailed:
                    return ProcedureResultHelper.GetMessage(result);
                default:
                    break;
            }

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }

        public ProcedureException_UpdateChildDevice(ProcedureResult_UpdateChildDevice result)
            :
            base(_GetMessage(result))
        {
            this.Result = result;
        }
    }
}
