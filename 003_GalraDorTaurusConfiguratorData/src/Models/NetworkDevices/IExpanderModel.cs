/*
 * Expander models carry two byte settings: a supervision period and a link fault timeout.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
	// Source: TelvanorLinkageServices\Xpander_Core_Sys\XPANDER_Core_Sys.c
	public interface IExpanderModel
	{
        byte SupervisionPeriod { get; set; }
        byte LinkFaultTimeout { get; set; }
    }
}
