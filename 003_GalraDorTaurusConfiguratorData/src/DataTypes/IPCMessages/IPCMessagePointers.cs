/*
 * Holds a first index, a last index and a capacity, each one byte (0-255).
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.IPCMessages;

public class IPCMessagePointers
{
    public byte FirstIndex { get; set; }
    public byte LastIndex { get; set; }
    public byte Capacity { get; set; }
}
