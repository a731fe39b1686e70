/*
 * Models the remote indicator child device: it fixes the device identifier for new instances and
 * refuses all tamper configuration by throwing NotSupportedException.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized
{
    public sealed class RemoteIndicatorModel : ChildDeviceModel_AudioVisual_NonSynchronized
    {
        /// <summary>
        /// Reading the tamper default, or getting or setting IsTamperEnabled, throws, so any caller
        /// touching tamper settings on this type gets an exception.
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => throw new NotSupportedException();

        public override bool IsTamperEnabled { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        #region Constructors

        public RemoteIndicatorModel(int systemID, int childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_NonSynchronized_RemoteIndicator)
        {
        }

        public RemoteIndicatorModel(RemoteIndicatorModel source) : base(source)
        {
        }

        #endregion

        #region Default constructor

        /// <summary>
        /// Takes expander and device numbers instead of IDs and passes no device identifier.
        /// </summary>
        internal RemoteIndicatorModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        #endregion
    }
}
