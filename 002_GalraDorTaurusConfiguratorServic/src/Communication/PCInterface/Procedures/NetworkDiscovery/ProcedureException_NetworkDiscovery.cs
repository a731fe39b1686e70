/*
 * Network discovery failure exception whose message is either the state data's InternalMessage or
 * a string the caller supplies.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Shared.Services;
using GetText;
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
    public class ProcedureException_NetworkDiscovery : ProcedureException
    {
        #region Public properties
        public ProcedureResult_NetworkDiscovery Result { get; private set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Takes only the message from the state data. A null stateData throws before the base is
        /// built.
        /// </summary>
        public ProcedureException_NetworkDiscovery(ProcedureStateData_NetworkDiscovery stateData) : base(stateData.InternalMessage)
        {
        }

        public ProcedureException_NetworkDiscovery(string message) : base(message)
        {

        }
        #endregion
    }
}
