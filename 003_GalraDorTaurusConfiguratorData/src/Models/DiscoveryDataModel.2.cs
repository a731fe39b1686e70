using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.Definitions;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Represents discovery data
    /// </summary>
    public class DiscoveryDataModel
    {
        /// <summary>
        /// All four matrices are always 16x16, which the setters enforce. The decode methods write
        /// into the existing arrays in place, so replacing an array through a setter discards any
        /// earlier decoded values.
        /// </summary>
        private double[,] _linkQualityMatrix;
        private double[,] _packetReceivedRatioMatrix;
        private double[,] _distanceMatrix;
        private double[,] _workingDistanceMatrix;


        /// <inheritdoc cref="SystemModel"/>
        public SystemModel System { get; private set; }

        /// <summary>
        /// Date &amp; time
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// MARK2 channel was included in discovery
        /// </summary>
        public bool IsMark2Included { get; set; }


        /// <summary>
        /// Matrix value setter validation method
        /// </summary>
        private void _ValidateMatrix(double[,] matrix, [CallerMemberName] string? propertyName = default)
        {
            // CallerMemberName reports the property whose setter called this, for example
            // "LinkQualityMatrix", in the exception.
            if (matrix == null)
            {
                throw new ArgumentNullException(propertyName);
            }

            // Both dimensions must be 16. A 16x8 or 17x16 array is rejected even though it is not
            // null.
            if (matrix.GetLength(0) != 16 ||
                matrix.GetLength(1) != 16)
            {
                throw new ArgumentOutOfRangeException(propertyName);
            }
        }

        /// <summary>
        /// Link quality matrix, i.e. the "ReceivedSignalStrength"
        /// value from the first (i.e. "standard") discovery transfer.
        /// Since only unmasked devices are considered in this, this
        /// must always be negative, thus representing a value in dBm.
        /// </summary>
        public double[,] LinkQualityMatrix
        {
            get => _linkQualityMatrix;
            set
            {
                _ValidateMatrix(value);
                _linkQualityMatrix = value;
            }
        }

        /// <summary>
        /// Decodes the given string representation of a link quality matrix, assigning
        /// only the non-null entries.
        /// </summary>
        /// <param name="encodedString"></param>
        public void SetLinkQualityMatrix(string encodedString)
        {
            // Decoding fills the current array in place. Entries that are null in the string keep
            // their previous values, so decode into a fresh model to avoid mixing data from two
            // discoveries.
            DiscoveryMatricesHelper.DecodeLinkQualityMatrix(encodedString, LinkQualityMatrix);
        }

        /// <summary>
        /// Encodes link quality matrix as string, null entries are encoded as empty strings.
        /// </summary>
        /// <returns></returns>
        public string GetEncodedLinkQualityMatrix()
        {
            return DiscoveryMatricesHelper.EncodeLinkQualityMatrix(LinkQualityMatrix);
        }

        /// <summary>
        /// Packet received ratio matrix, i.e. the "PacketReceivedRatio" value from the
        /// discovery response of every single device.
        /// </summary>
        public double[,] PacketReceivedRatioMatrix
        {
            get => _packetReceivedRatioMatrix;
            set
            {
                _ValidateMatrix(value);
                _packetReceivedRatioMatrix = value;
            }
        }

        /// <summary>
        /// Decodes the given string representation of a PRR matrix, assigning
        /// only the non-null entries.
        /// </summary>
        /// <param name="encodedString"></param>
        public void SetPacketReceivedRatioMatrix(string encodedString)
        {
            DiscoveryMatricesHelper.DecodePacketReceivedRatioMatrix(encodedString, PacketReceivedRatioMatrix);
        }

        /// <summary>
        /// Encodes PRR matrix as string, null entries are encoded as empty strings.
        /// </summary>
        /// <returns></returns>
        public string GetEncodedPacketReceivedRatioMatrix()
        {
            return DiscoveryMatricesHelper.EncodePacketReceivedRatioMatrix(PacketReceivedRatioMatrix);
        }

        /// <summary>
        /// Distance matrix
        /// </summary>
        public double[,] DistanceMatrix
        {
            get => _distanceMatrix;
            set
            {
                _ValidateMatrix(value);
                _distanceMatrix = value;
            }
        }

        /// <summary>
        /// Decodes the given string representation of a distance matrix, assigning
        /// only the non-null entries.
        /// </summary>
        /// <param name="encodedString"></param>
        public void SetDistanceMatrix(string encodedString)
        {
            DiscoveryMatricesHelper.DecodeDistanceMatrix(encodedString, DistanceMatrix);
        }

        /// <summary>
        /// Encodes distance matrix as string, null entries are encoded as empty strings.
        /// </summary>
        /// <returns></returns>
        public string GetEncodedDistanceMatrix()
        {
            return DiscoveryMatricesHelper.EncodeDistanceMatrix(DistanceMatrix);
        }

        /// <summary>
        /// Real distance matrix
        /// </summary>
        public double[,] WorkingDistanceMatrix
        {
            get => _workingDistanceMatrix;
            set
            {
                _ValidateMatrix(value);
                _workingDistanceMatrix = value;
            }
        }

        /// <summary>
        /// Decodes the given string representation of a distance matrix, assigning
        /// only the non-null entries.
        /// </summary>
        /// <param name="encodedString"></param>
        public void SetWorkingDistanceMatrix(string encodedString)
        {
            // The working distance matrix uses the same string format as DistanceMatrix.
            DiscoveryMatricesHelper.DecodeDistanceMatrix(encodedString, WorkingDistanceMatrix);
        }

        /// <summary>
        /// Encodes distance matrix as string, null entries are encoded as empty strings.
        /// </summary>
        /// <returns></returns>
        public string GetEncodedWorkingDistanceMatrix()
        {
            return DiscoveryMatricesHelper.EncodeDistanceMatrix(WorkingDistanceMatrix);
        }


        /// <summary>
        /// Constructs empty matrices.
        /// </summary>
        /// <param name="system"></param>
        /// <param name="dateTime"></param>
        /// <param name="isMark2Included"></param>
        public DiscoveryDataModel(SystemModel system, DateTime dateTime, bool isMark2Included)
        {
            Debug.Assert(system != null);
            // DateTime is a value type, so this assert always holds.
            Debug.Assert(dateTime != null);

            System = system;

            DateTime = dateTime;
            IsMark2Included = isMark2Included;

            // Every entry starts at 0.0, which the encoders write out like any other value.
            LinkQualityMatrix = new double[16, 16];
            PacketReceivedRatioMatrix = new double[16, 16];
            DistanceMatrix = new double[16, 16];
            WorkingDistanceMatrix = new double[16, 16];
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public DiscoveryDataModel(DiscoveryDataModel source)
        {
            Debug.Assert(source != null);

            // System is shared by reference, not cloned, while the matrices are deep-copied.
            // Editing a copy's matrices never affects the source.
            System = source.System;

            DateTime = source.DateTime;
            IsMark2Included = source.IsMark2Included;

            // Clone on a double[,] gives an independent 16x16 array, which is enough because the
            // elements are values.
            LinkQualityMatrix = (double[,])source.LinkQualityMatrix.Clone();
            PacketReceivedRatioMatrix = (double[,])source.PacketReceivedRatioMatrix.Clone();
            DistanceMatrix = (double[,])source.DistanceMatrix.Clone();
            WorkingDistanceMatrix = (double[,])source.WorkingDistanceMatrix.Clone();
        }

        /// <summary>
        /// Overwrites system model - use ONLY fo deserialization!
        /// </summary>
        /// <param name="system"></param>
        public void OverwriteSystem(SystemModel system)
        {
            // System has a private setter, so this is the only way to rebind the model after
            // construction.
            Debug.Assert(system != null);

            System = system;
        }
    }
}
