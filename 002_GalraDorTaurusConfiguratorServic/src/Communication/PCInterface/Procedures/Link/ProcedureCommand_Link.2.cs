/*
 * Byte codes for the link procedure's two commands: reading or writing a child device register.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
	public enum ProcedureCommand_Link : byte
	{
		ReadChildDeviceRegister = 0,
		WriteChildDeviceRegister = 1,
	}
}
