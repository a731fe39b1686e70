/*
 * Link procedure sub-commands: read (0) or write (1) a child device register.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
    public enum ProcedureCommand_Link : byte
    {
        ReadChildDeviceRegister = 0x00, WriteChildDeviceRegister
    };
}
