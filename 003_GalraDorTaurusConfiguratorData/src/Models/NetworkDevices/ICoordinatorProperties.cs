/*
 * Network-device properties for a coordinator: read-only virtual address bounds and child
 * capacity, plus a settable tones period.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface ICoordinatorProperties : INetworkDeviceProperties
    {
        #region Properties

        ushort MinVirtualAddress { get; }
        ushort MaxVirtualAddress { get; }

        int MaxChildDevices { get; }

        byte TonesPeriod { get; set; } 

        #endregion
    }
}
