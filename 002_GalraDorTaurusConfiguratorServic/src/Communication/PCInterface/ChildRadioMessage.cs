/*
 * Holds a target address, a message type and two raw byte fields, with enums for the message and
 * command codes.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public class ChildRadioMessage
	{
		public enum CommandType : byte
		{
			RESET = 0x01,
			OUTPUT = 0x02,
			SYNCHRONIZATION = 0x03,
			LINKEND = 0x04,
			SET_DAILY_MODE = 0x05,
			SET_LED = 0x06,
			TEST = 0x07,
			GOTOSLEEP = 0x08,
			SET_WUL = 0x09,
		}

		public enum MessageType : byte
		{
			READ = 0x00,
			WRITE = 0x01,
			CMD = 0x02,
		}

		public DeviceAddress DeviceAddress { get; set; }
        public MessageType Type { get; set; }

		public byte cmdOrAddress;
		public byte paramOrValue;


		/// <summary>
		/// Copies the type and both byte fields and takes the new address, giving the same message
		/// aimed elsewhere; the original is left unchanged.
		/// </summary>
		public ChildRadioMessage CreateCopy(DeviceAddress address)
		{
			return new ChildRadioMessage
			{
				DeviceAddress = address,
				Type = Type,
				cmdOrAddress = cmdOrAddress,
				paramOrValue = paramOrValue
			};
		}
    }

}
