/*
 * Base for messages whose type is set only by derived classes.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.IPCMessages;

public abstract class IPCMessage
{
    public IPCMessageType MessageType { get; protected set; }
}
