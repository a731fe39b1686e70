/*
 * Coordinator limits: a virtual address range and a child device maximum, both read-only, plus a
 * settable tone period.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface ICoordinatorModel
    {
        ushort MinVirtualAddress { get; }
        ushort MaxVirtualAddress { get; }

        int MaxChildDevices { get; }

        byte TonesPeriod { get; set; }
    }
}
