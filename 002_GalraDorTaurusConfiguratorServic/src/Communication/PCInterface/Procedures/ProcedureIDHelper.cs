/*
 * Adds an extension method that turns a procedure identifier into a localized, readable name taken
 * from the gettext catalog.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public static class ProcedureIDHelper
    {
        /// <summary>
        /// Each known identifier maps to a fixed catalog string; unknown values break out of the
        /// switch and reach the final return.
        /// </summary>
        public static string GetDescription(this ProcedureID procedureID)
        {
            switch (procedureID)
            {
                case ProcedureID.UpdateChildDevice:
                    return GettextHelper.Catalog.GetString("Update child device");
                case ProcedureID.ProgramExpander:
                    return GettextHelper.Catalog.GetString("Program expander");
                case ProcedureID.NetworkDiscovery:
                    return GettextHelper.Catalog.GetString("Network discovery");
                case ProcedureID.RemoteOperation:
                    return GettextHelper.Catalog.GetString("Remote operation");
                case ProcedureID.Link:
                    return GettextHelper.Catalog.GetString("Link (local)");
                case ProcedureID.RemoteLink:
                    return GettextHelper.Catalog.GetString("Link (remote)");
                case ProcedureID.DeleteChildDevice:
                    return GettextHelper.Catalog.GetString("Delete child device");
                case ProcedureID.UpdateSlaveTranslator:
                    return GettextHelper.Catalog.GetString("Update slave translator");
                case ProcedureID.ReadSlaveTranslator:
                    return GettextHelper.Catalog.GetString("Read slave translator");
                default:
                    break;
            }

            // An unknown identifier does not throw: it returns an "Invalid procedure identifier"
            // text with the numeric byte, e.g. 42 produces that text ending in 42.
            return GettextHelper.Catalog.GetString("Invalid procedure identifier: {0}", (byte)procedureID);
        }
    }
}
