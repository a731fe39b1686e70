/*
 * Procedure status: inactive 0, running 1, waiting for a step 2.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public enum ProcedureState : byte
    {
        Inactive = 0x00, Running, WaitingStep
    };
}
