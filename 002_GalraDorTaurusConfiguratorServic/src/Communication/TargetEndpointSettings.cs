/*
 * Keeps every setting in one 20-byte buffer and exposes its fields as properties that read and
 * write fixed offsets, so the buffer can be sent or loaded as is. RawBytes hands out a copy, and
 * the byte-array and copy constructors copy in, so no caller shares the buffer. Multi-byte fields
 * are stored most significant byte first. Bytes 17 to 19 are not mapped by any property.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    /// <summary>
    /// This class is the common format for the additional communication properties that are required for a PC-to-Network device connection. 
    /// Additional source/target properties that are required for the R.Basis commands are passed as separate parameters.
    /// </summary>
    public class TargetEndpointSettings
    {
        public const int RAW_DATA_LENGTH = 20;
        private byte[] _rawBytes;

        /// <summary>
        /// Each read builds a new instance and fills all 20 bytes with 0xFF. This overwrites the
        /// defaults set by the constructor, including the frequency band byte.
        /// </summary>
        public static TargetEndpointSettings Null
        {
            get
            {
                var nullEndpoint = new TargetEndpointSettings(FrequencyBand.Band868MHz);

                for (int i = 0; i < RAW_DATA_LENGTH; i++)
                {
                    nullEndpoint._rawBytes[i] = (byte) 0xFF;
                }

                return nullEndpoint;
            }
        }

        /// <summary>
        /// Returns a fresh copy, so changing the returned array does not alter these settings.
        /// </summary>
        public byte[] RawBytes
        {
            get
            {
                byte[] byteClone = new byte[RAW_DATA_LENGTH];
                Array.Copy(_rawBytes, byteClone, RAW_DATA_LENGTH);

                return byteClone;
            }
        }

        public byte SystemCode
        {
            get{ return _rawBytes[0]; }
            set{ _rawBytes[0] = value; }
        }
        
        public byte Address
        {
            get { return _rawBytes[1]; }
            set { _rawBytes[1] = value; }
        }

        /// <summary>
        /// Five bytes at offsets 2 to 6 hold a 40-bit ID, most significant byte first. The setter
        /// keeps only the low 40 bits: 0x0102030405 stores 01 02 03 04 05, and any higher bits are
        /// lost.
        /// </summary>
        public ulong UniqueID
        {
            get 
            {
                ulong uniqueID = ((ulong) _rawBytes[2] << 32) 
							   | ((ulong) _rawBytes[3] << 24)
							   | ((ulong) _rawBytes[4] << 16)
							   | ((ulong) _rawBytes[5] << 8)
							   | ((ulong) _rawBytes[6]);

                return uniqueID;
            }
            set
            {
				_rawBytes[2] = Convert.ToByte((value >> 32) & 0xFF);
				_rawBytes[3] = Convert.ToByte((value >> 24) & 0xFF);
				_rawBytes[4] = Convert.ToByte((value >> 16) & 0xFF);
				_rawBytes[5] = Convert.ToByte((value >> 8 ) & 0xFF);
				_rawBytes[6] = Convert.ToByte(value & 0xFF);
			}
        }

        public RadioChannel ChannelA
        {
            get { return (RadioChannel) _rawBytes[7]; }
            set { _rawBytes[7] = (byte) value; }
        }

        public RadioChannel ChannelB
        {
            get { return (RadioChannel) _rawBytes[8]; }
            set { _rawBytes[8] = (byte) value; }
        }

        public RadioChannel ChannelC
        {
            get { return (RadioChannel) _rawBytes[9]; }
            set { _rawBytes[9] = (byte) value; }
        }

        public RadioChannel ChannelD  
        {
			get { return (RadioChannel) _rawBytes[10]; }
			set { _rawBytes[10] = (byte) value; }
		}

        public RadioChannel ChannelE
        {
			get { return (RadioChannel) _rawBytes[11]; }
			set { _rawBytes[11] = (byte) value; }
		}

		/// <summary>
		/// Bytes 12 and 13 hold the value big-endian, so 0x1234 is stored as 0x12 then 0x34.
		/// </summary>
		public ushort PasswordLevel1
        {
			get
            {
				ushort passwordLevel1 = (ushort) ((_rawBytes[12] << 8) | (_rawBytes[13]));

				return passwordLevel1;
			}
			set
            {
                _rawBytes[12] = (byte) ((value >> 8) & 0xFF);
                _rawBytes[13] = (byte) ((value >> 0) & 0xFF);
            }
		}

        /// <summary>
        /// Stored the same way as PasswordLevel1, in bytes 14 and 15.
        /// </summary>
        public ushort PasswordLevel2
        {
			get
            {
                ushort passwordLevel2 = (ushort) ((_rawBytes[14] << 8) | (_rawBytes[15]));

				return passwordLevel2;
			}
			set
            {
                _rawBytes[14] = (byte) ((value >> 8) & 0xFF);
                _rawBytes[15] = (byte) ((value >> 0) & 0xFF);
            }
        }

        public FrequencyBand FrequencyBand
        {
			get { return (FrequencyBand) _rawBytes[16]; }
			set { _rawBytes[16] = (byte) value; }
		}

        /// <summary>
        /// System code 37 and address 1 are the starting values. Every other byte stays zero until
        /// set, except the band at offset 16.
        /// </summary>
        public TargetEndpointSettings(FrequencyBand frequencyBand = FrequencyBand.Band868MHz)
        {
            _rawBytes = new byte[RAW_DATA_LENGTH];

            SystemCode   = 37;
            Address      = 1;

            FrequencyBand = frequencyBand;
        }

        /// <summary>
        /// Runs the default constructor first and then overwrites all 20 bytes, so none of its
        /// defaults remain. The array must hold at least 20 bytes, or Array.Copy throws.
        /// </summary>
        public TargetEndpointSettings(byte[] rawBytes) : this(FrequencyBand.Band868MHz)
        {
            Debug.Assert(rawBytes != null);
            Debug.Assert(rawBytes.Length == RAW_DATA_LENGTH);

            Array.Copy(rawBytes, _rawBytes, RAW_DATA_LENGTH);
        }

        /// <summary>
        /// Copies the other instance's buffer into a new one, so later changes to either instance
        /// do not affect the other.
        /// </summary>
        public TargetEndpointSettings(TargetEndpointSettings endpointSettings) : this(FrequencyBand.Band868MHz)
        {
            Debug.Assert(endpointSettings != null);

            Array.Copy(endpointSettings._rawBytes, _rawBytes, RAW_DATA_LENGTH);
        }
    }
    
}
