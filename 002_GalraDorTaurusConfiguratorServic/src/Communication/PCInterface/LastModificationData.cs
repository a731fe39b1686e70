/*
 * Parses a five-byte answer: byte 0 is cast to the edit source, and bytes 1 to 4 form a 32-bit
 * checksum in the platform's byte order.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
	public class LastModificationData
	{
		private const int DATA_LENGTH = 5;

		public SystemEditSource LastEditSource { get; private set; }

        public uint ConfigurationChecksum { get; private set; }

        /// <summary>
        /// Internal, so instances come only from within this assembly, for example through
        /// AnswerDataHelper.
        /// </summary>
        internal LastModificationData(byte[] answerData)
		{
			Debug.Assert(answerData != null);
			Debug.Assert(answerData.Length == DATA_LENGTH);

			LastEditSource = (SystemEditSource) answerData[0];

            ConfigurationChecksum = BitConverter.ToUInt32(answerData, 1);
		}
	}

}
