/*
 * Abstract base for procedure failure exceptions; only subclasses can build one, and they pass a
 * ready message.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public abstract class ProcedureException : Exception
    {
        protected ProcedureException(string message) 
            : 
            base(message)
        {
        }
    }
}
