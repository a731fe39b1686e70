/*
 * Holds the sampling constants and factories that return the SQLite-backed reader and writer
 * behind the ILogFileReader and ILogFileWriter interfaces.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Logging
{  
	public static class LogFileHelper
	{
		public const int SAMPLING_PERIOD_S = 10;
		/// <summary>
		/// Integer division of 10 gives 5 s, and the millisecond forms work out to 10000 and 5000.
		/// </summary>
		public const int SAMPLING_HALF_PERIOD_S = SAMPLING_PERIOD_S / 2;
		public const int SAMPLING_PERIOD_MS = SAMPLING_PERIOD_S * 1000;
		public const int SAMPLING_HALF_PERIOD_MS = (SAMPLING_PERIOD_S / 2) * 1000;
		public static readonly TimeSpan SAMPLING_TIMESPAN = new TimeSpan(0, 0, LogFileHelper.SAMPLING_PERIOD_S);

		public static ILogFileReader CreateReader()
		{
			return new SQLiteLogFileReader();
		}

		public static ILogFileWriter CreateWriter()
		{
			return new SQLiteLogFileWriter();
		}
	}
}
