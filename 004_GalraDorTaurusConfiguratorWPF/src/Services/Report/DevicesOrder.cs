/*
 * Selects which address, radio or virtual, orders the devices in a report.
 */
namespace GalraDor.TaurusConfigurator.WPF.Services.Report;

public enum DevicesOrder
{
    RadioAddress,
    VirtualAddress
}
