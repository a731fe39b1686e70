/*
 * DiscoveryDataModel holds one discovery run for a system: its time, a Mark-2 flag and four 16×16
 * matrices of doubles for link quality, packet reception ratio, distance and working distance.
 * Every matrix setter rejects a null or wrongly sized array, so no property can hold anything but
 * a 16×16 array. The string-based Set methods pass the current array to DiscoveryMatricesHelper
 * for decoding, and the Get…Encoded methods turn a matrix back into a string. The clone
 * constructor copies the matrices but keeps the same SystemModel reference.
 */
using System;
using System.Runtime.CompilerServices;

using GalraDor.TaurusConfigurator.Data.Algorithms;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class DiscoveryDataModel
    {
        /*==================================================*/

        /*datafields*/

        /// <summary>
        /// Link quality matrix.
        /// </summary>
        private double[,] _linkQualityMatrix;

        /// <summary>
        /// Packet receiving ratio matrix.
        /// </summary>
        private double[,] _packetReceivedRatioMatrix;

        /// <summary>
        /// Distance matrix.
        /// </summary>
        private double[,] _distanceMatrix;

        /// <summary>
        /// Working distance matrix.
        /// </summary>
        private double[,] _workingDistanceMatrix;

        /*==================================================*/

        /*adders and subtracks*/

        public SystemModel System { get; private set; }

        /// <summary>
        /// Date-time.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Mark-2 controllers included flag.
        /// </summary>
        public bool IsMark2Included { get; set; }

        /// <summary>
        /// Because of CallerMemberName, a call from a setter fills propertyName with that
        /// property's name, such as "DistanceMatrix". The exception therefore names the property,
        /// not the parameter.
        /// </summary>
        private void _ValidateMatrix(double[,] matrix, [CallerMemberName]string propertyName = null)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(propertyName);
            }

            // Both dimensions are checked, so a 16×17 or 17×16 array is rejected.
            if ((matrix.GetLength(0) != 16) || (matrix.GetLength(1) != 16))
            {
                throw new ArgumentOutOfRangeException(propertyName);
            }
        }

        public double[,] LinkQualityMatrix
        {
            get
            {
                return _linkQualityMatrix;
            }
            set
            {
                _ValidateMatrix(value);
                _linkQualityMatrix = value;
            }
        }

        /// <summary>
        /// The decoder receives the array already held instead of assigning a new one, so the
        /// setter's size check is not involved here.
        /// </summary>
        public void SetLinkQualityMatrix(string encodedString) => DiscoveryMatricesHelper.DecodeLinkQualityMatrix(encodedString, LinkQualityMatrix);

        public string GetEncodedLinkQualityMatrix() => DiscoveryMatricesHelper.EncodeLinkQualityMatrix(LinkQualityMatrix);

        public double[,] PacketReceivedRatioMatrix
        {
            get
            {
                return _packetReceivedRatioMatrix;
            }
            set
            {
                _ValidateMatrix(value);
                _packetReceivedRatioMatrix = value;
            }
        }

        public void SetPacketReceivedRatioMatrix(string encodedString) => DiscoveryMatricesHelper.DecodePacketReceivedRatioMatrix(encodedString, PacketReceivedRatioMatrix);

        public string GetEncodedPacketReceivedRatioMatrix() => DiscoveryMatricesHelper.EncodePacketReceivedRatioMatrix(PacketReceivedRatioMatrix);

        public double[,] DistanceMatrix
        {
            get
            {
                return _distanceMatrix;
            }
            set
            {
                _ValidateMatrix(value);
                _distanceMatrix = value;
            }
        }

        public void SetDistanceMatrix(string encodedString) => DiscoveryMatricesHelper.DecodeDistanceMatrix(encodedString, DistanceMatrix);

        public string GetEncodedDistanceMatrix() => DiscoveryMatricesHelper.EncodeDistanceMatrix(DistanceMatrix);

        public double[,] WorkingDistanceMatrix
        {
            get
            {
                return _workingDistanceMatrix;
            }
            set
            {
                _ValidateMatrix(value);
                _workingDistanceMatrix = value;
            }
        }

        /// <summary>
        /// The working distance matrix uses the same codec as DistanceMatrix.
        /// </summary>
        public void SetWorkingDistanceMatrix(string encodedString) => DiscoveryMatricesHelper.DecodeDistanceMatrix(encodedString, WorkingDistanceMatrix);

        public string GetEncodedWorkingDistanceMatrix() => DiscoveryMatricesHelper.EncodeDistanceMatrix(WorkingDistanceMatrix);

        /*==================================================*/

        /*constructors*/

        /// <summary>
        /// Constructor.
        /// </summary>
        public DiscoveryDataModel(SystemModel system, DateTime dateTime, bool isMark2Included)
        {
            // These checks run only in debug builds. A release build accepts a null system.
            global::System.Diagnostics.Debug.Assert(system != null);
            global::System.Diagnostics.Debug.Assert(system.NetworkData != null);

            this.System = system;

            this.DateTime = dateTime;

            this.IsMark2Included = isMark2Included;

            // The arrays are assigned through the setters, so the 16×16 rule holds from
            // construction onward.
            this.LinkQualityMatrix = new double[16, 16];
            this.PacketReceivedRatioMatrix = new double[16, 16];
            this.DistanceMatrix = new double[16, 16];
            this.WorkingDistanceMatrix = new double[16, 16];
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        public DiscoveryDataModel(DiscoveryDataModel source)
        {
            global::System.Diagnostics.Debug.Assert(source != null);

            // The SystemModel is shared with the source. Use OverwriteSystem to attach the copy to
            // a different system.
            this.System = source.System;

            this.DateTime = source.DateTime;

            this.IsMark2Included = source.IsMark2Included;

            // Array.Clone on a double[,] copies every value, so changing the clone leaves the
            // source's matrices unchanged.
            this.LinkQualityMatrix = (double[,])source.LinkQualityMatrix.Clone();
            this.PacketReceivedRatioMatrix = (double[,])source.PacketReceivedRatioMatrix.Clone();
            this.DistanceMatrix = (double[,])source.DistanceMatrix.Clone();
            this.WorkingDistanceMatrix = (double[,])source.WorkingDistanceMatrix.Clone();
        }

        /*==================================================*/

        /*methods*/

        public void OverwriteSystem(SystemModel system)
        {
            global::System.Diagnostics.Debug.Assert(system != null);

            this.System = system;
        }
    }
}
