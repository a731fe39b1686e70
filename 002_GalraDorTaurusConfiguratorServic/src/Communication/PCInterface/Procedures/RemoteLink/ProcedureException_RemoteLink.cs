/*
 * Exception for a failed remote link procedure; it holds the result code and a localized message
 * for it. Ten error codes have texts, and Success or any unknown code cannot become this
 * exception.
 */
using System;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
    public class ProcedureException_RemoteLink : ProcedureException
    {
        public ProcedureResult_RemoteLink Result { get; private set; }

        /// <summary>
        /// Maps each error result to its catalog text; NetMCU_WrongRemoteResponse gets a generic
        /// prompt to check and retry rather than a specific cause.
        /// </summary>
        private static string _GetMessage(ProcedureResult_RemoteLink result)
        {
            switch (result)
            {
                case ProcedureResult_RemoteLink.InvalidExpander:
                    return GettextHelper.Catalog.GetString("Invalid expander");
                case ProcedureResult_RemoteLink.InvalidDevice:
                    return GettextHelper.Catalog.GetString("Invalid device");
                case ProcedureResult_RemoteLink.MissingUniqueID:
                    return GettextHelper.Catalog.GetString("Missing Unique ID");
                case ProcedureResult_RemoteLink.WrongDevice:
                    return GettextHelper.Catalog.GetString("Wrong device found");
                case ProcedureResult_RemoteLink.NoAnswer:
                    return GettextHelper.Catalog.GetString("No answer from child device");
                case ProcedureResult_RemoteLink.NoRestart:
                    return GettextHelper.Catalog.GetString("No first communication from child device");
                case ProcedureResult_RemoteLink.NetMCU_WrongRemoteResponse:
                    return GettextHelper.Catalog.GetString("Cannot complete operation, please double-check all and try again");
                case ProcedureResult_RemoteLink.NetMCU_RemoteTimeout:
                    return GettextHelper.Catalog.GetString("NetMCU remote timeout");
                case ProcedureResult_RemoteLink.Expander_LinkFault:
                    return GettextHelper.Catalog.GetString("Expander link fault");
                case ProcedureResult_RemoteLink.AppMCU_StoreError:
                    return GettextHelper.Catalog.GetString("AppMCU store error");

                case ProcedureResult_RemoteLink.Success:
                default:
                    break;
            }

            // Runs during the base-constructor call, so passing Success to the constructor raises
            // ArgumentException instead of creating the exception.
            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }

        public ProcedureException_RemoteLink(ProcedureResult_RemoteLink result)
            :
            base(_GetMessage(result))
        {
            // Set after the base constructor has run, so it is stored only when the message lookup
            // succeeded.
            this.Result = result;
        }
    }
}
