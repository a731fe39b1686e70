/*
 * An IOException subtype raised by the channel classes that carries a ChannelExceptionType next to
 * the message, so handlers can tell failure kinds apart without parsing text.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Shared.Services;
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public class ChannelException : System.IO.IOException
    {
        public ChannelExceptionType ExceptionType { get; private set; }
        /// <summary>
        /// When only a message is given, the type defaults to Generic.
        /// </summary>
        public ChannelException(string message, ChannelExceptionType exceptionType = ChannelExceptionType.Generic) : base(message)
        {
            ExceptionType = exceptionType;
        }
    }
}
