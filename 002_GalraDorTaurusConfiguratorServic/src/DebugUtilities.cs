/*
 * Writes debug-output lines tagged with a module prefix and a local time stamp to the millisecond,
 * including a hex-dump form for byte packets.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services
{
	public class DebugUtilities
	{
		string _modulePrefix;

		public DebugUtilities(string module)
		{
			_modulePrefix=module+" ";
		}

		public void PrintInfo(string msg)
		{
			Debug.WriteLine(_modulePrefix+DateTime.Now.ToString("HH:mm:ss.fff")+" "+msg);
		}

		public void PrintError(string msg)
		{
			Debug.WriteLine(_modulePrefix+DateTime.Now.ToString("HH:mm:ss.fff")+" !ERROR! "+msg);
		}

		public void PrintPacket(string msg, byte[] packet)
		{
			StringBuilder sb=new StringBuilder();
			foreach (byte b in packet)
			{
				// Bytes {0x01, 0xAB} print as "01 AB (2)", with the packet length in parentheses
				// at the end.
				string s=b.ToString("X").PadLeft(2, '0')+" ";
				sb.Append(s);
			}
			string totalLength="("+packet.Length+")";
			sb.Append(totalLength);
			Debug.WriteLine(_modulePrefix+DateTime.Now.ToString("HH:mm:ss.fff")+" "+msg+" "+sb.ToString());
		}
	}
}
