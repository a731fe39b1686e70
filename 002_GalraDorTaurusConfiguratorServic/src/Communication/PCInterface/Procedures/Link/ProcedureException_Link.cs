/*
 * Turns a link procedure's failure code into a localized exception message and keeps the code on
 * the exception as Result. The message comes from a static helper called inside the
 * base-constructor argument, so its checks run before the object exists.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GetText;
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
    public class ProcedureException_Link : ProcedureException
    {
        #region Public properties
        /// <summary>
        /// The code passed to the constructor, which is always a failure code because Success
        /// cannot get past the message lookup.
        /// </summary>
        public ProcedureResult_Link Result { get; private set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Each listed failure code maps to its own catalog string; Success and any code not listed
        /// are rejected.
        /// </summary>
        private static string _GetMessage(ProcedureResult_Link result)
        {
            switch (result)
            {
                case ProcedureResult_Link.InvalidExpander:
                    return GettextHelper.Catalog.GetString("Invalid expander");
                case ProcedureResult_Link.InvalidDevice:
                    return GettextHelper.Catalog.GetString("Invalid device");
                case ProcedureResult_Link.MissingUniqueID:
                    return GettextHelper.Catalog.GetString("Missing Unique ID");
                case ProcedureResult_Link.WrongDevice:
                    return GettextHelper.Catalog.GetString("Wrong device found");
                case ProcedureResult_Link.NoAnswer:
                    return GettextHelper.Catalog.GetString("No answer from child device");
                case ProcedureResult_Link.NoRestart:
                    return GettextHelper.Catalog.GetString("No first communication from child device");
                case ProcedureResult_Link.NetMCU_WrongRemoteResponse:
                    return GettextHelper.Catalog.GetString("Cannot complete operation, please double-check all and try again");
                case ProcedureResult_Link.NetMCU_RemoteTimeout:
                    return GettextHelper.Catalog.GetString("Network timeout, please retry");
                case ProcedureResult_Link.AppMCU_StoreError:
                    return GettextHelper.Catalog.GetString("AppMCU store error");
                case ProcedureResult_Link.Timeout:
                    return GettextHelper.Catalog.GetString("Timeout");
                case ProcedureResult_Link.Success:
                default:
                    // The code is written with at least two hex digits, so 7 becomes 0x07 and 300
                    // becomes 0x12C.
                    string resultHex = "0x" + ((int)result).ToString("X").PadLeft(2, '0');
                    // This is thrown while the base-constructor argument is evaluated, so
                    // constructing with Success yields an ArgumentException and no
                    // ProcedureException_Link.
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code: {0}",resultHex));
            }
        }

        public ProcedureException_Link(ProcedureResult_Link result) : base(_GetMessage(result))
        {
            Result = result;
        }
        #endregion
    }
}
