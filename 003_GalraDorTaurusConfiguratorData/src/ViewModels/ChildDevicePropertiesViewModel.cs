/*
 * Exposes a child device's settings for editing and binding by reading and writing a child device
 * model that it shares with the base device properties view model. Each setter writes through to
 * the model and raises PropertyChanged only when the value really changes. The raw configuration
 * bytes and specific parameters are read-only views of the model. CopyTo lets the base override do
 * the copying and then announces every child property on the target. Clone builds a new view model
 * around a cloned model, so nothing is shared with the original.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class ChildDevicePropertiesViewModel : DevicePropertiesViewModel, IChildDeviceProperties
    {
        /// <summary>
        /// This is a typed reference to the same model instance passed to the base constructor, so
        /// writes here and in the base act on one object.
        /// </summary>
        private readonly ChildDeviceModel _model;

        /// <summary>
        /// A null value means no network device is associated; ChildDeviceViewModel then reports
        /// the device as still to be associated.
        /// </summary>
        public int? NetworkDeviceID {
            get => _model.NetworkDeviceID;
            set {
                // The comparison is lifted over nullable values, so a change from null to a
                // number, or back, also counts as a change and is announced.
                if (_model.NetworkDeviceID != value)
                {
                    _model.NetworkDeviceID = value;
                    OnPropertyChanged(nameof(NetworkDeviceID));
                }
            }
        }

        /// <summary>
        /// This ID has no setter here, and ChildDeviceViewModel keeps it unchanged when it
        /// overwrites the model.
        /// </summary>
        public int ChildDeviceID {
            get => _model.ChildDeviceID;
        }

        public byte? ExpanderNumber {
            get => _model.ExpanderNumber;
            set {
                if (_model.ExpanderNumber != value)
                {
                    _model.ExpanderNumber = value;
                    OnPropertyChanged(nameof(ExpanderNumber));
                    // Address is announced too, so bindings to it refresh when the expander number
                    // changes.
                    OnPropertyChanged(nameof(Address));
                }
            }
        }

        public byte? DeviceNumber {
            get => _model.DeviceNumber;
            set {
                if (_model.DeviceNumber != value)
                {
                    _model.DeviceNumber = value;
                    OnPropertyChanged(nameof(DeviceNumber));
                    // As with ExpanderNumber, a change to the device number also announces
                    // Address.
                    OnPropertyChanged(nameof(Address));
                }
            }
        }

        public byte LinkIndex {
            get => _model.LinkIndex;
            set {
                if (_model.LinkIndex != value)
                {
                    _model.LinkIndex = value;
                    OnPropertyChanged(nameof(LinkIndex));
                }
            }
        }

        public Version FirmwareVersion {
            get => _model.FirmwareVersion;
            set {
                // Version overloads != with value equality, so assigning an equal but distinct
                // Version instance is neither stored nor announced.
                if (_model.FirmwareVersion != value)
                {
                    _model.FirmwareVersion = value;
                    OnPropertyChanged(nameof(FirmwareVersion));
                }
            }
        }

        public bool NeedLink {
            get => _model.NeedLink;
            set {
                if (_model.NeedLink != value)
                {
                    _model.NeedLink = value;
                    OnPropertyChanged(nameof(NeedLink));
                }
            }
        }

        public bool NeedUpdate {
            get => _model.NeedUpdate;
            set {
                if (_model.NeedUpdate != value)
                {
                    _model.NeedUpdate = value;
                    OnPropertyChanged(nameof(NeedUpdate));
                }
            }
        }


        public byte SupervisionPeriod {
            get => _model.SupervisionPeriod;
            set {
                if (_model.SupervisionPeriod != value)
                {
                    _model.SupervisionPeriod = value;
                    OnPropertyChanged(nameof(SupervisionPeriod));
                }
            }
        }

        public byte LinkFaultTimeout {
            get => _model.LinkFaultTimeout;
            set {
                if (_model.LinkFaultTimeout != value)
                {
                    _model.LinkFaultTimeout = value;
                    OnPropertyChanged(nameof(LinkFaultTimeout));
                }
            }
        }

        public byte AutoShutdownPeriod {
            get => _model.AutoShutdownPeriod;
            set {
                if (_model.AutoShutdownPeriod != value)
                {
                    _model.AutoShutdownPeriod = value;
                    OnPropertyChanged(nameof(AutoShutdownPeriod));
                }
            }
        }

        public bool IsAlarmLedEnabled {
            get => _model.IsAlarmLedEnabled;
            set {
                if (_model.IsAlarmLedEnabled != value)
                {
                    _model.IsAlarmLedEnabled = value;
                    OnPropertyChanged(nameof(IsAlarmLedEnabled));
                }
            }
        }

        public bool IsFaultLedEnabled {
            get => _model.IsFaultLedEnabled;
            set {
                if (_model.IsFaultLedEnabled != value)
                {
                    _model.IsFaultLedEnabled = value;
                    OnPropertyChanged(nameof(IsFaultLedEnabled));
                }
            }
        }

        public bool IsCommunicationLedEnabled {
            get => _model.IsCommunicationLedEnabled;
            set {
                if (_model.IsCommunicationLedEnabled != value)
                {
                    _model.IsCommunicationLedEnabled = value;
                    OnPropertyChanged(nameof(IsCommunicationLedEnabled));
                }
            }
        }

        /// <summary>
        /// The raw configuration bytes have no setter in this view model and can be changed only
        /// through the model; bindings learn of new values from CopyTo's notifications.
        /// </summary>
        public byte RawLedConfiguration {
            get => _model.RawLedConfiguration;
        }

        public bool IsTamperEnabled {
            get => _model.IsTamperEnabled;
            set {
                if (_model.IsTamperEnabled != value)
                {
                    _model.IsTamperEnabled = value;
                    OnPropertyChanged(nameof(IsTamperEnabled));
                }
            }
        }

        public byte RawTamperConfiguration {
            get => _model.RawTamperConfiguration;
        }

        public bool IsInputLatchEnabled {
            get => _model.IsInputLatchEnabled;
            set {
                if (_model.IsInputLatchEnabled != value)
                {
                    _model.IsInputLatchEnabled = value;
                    OnPropertyChanged(nameof(IsInputLatchEnabled));
                }
            }
        }

        public byte RawAlarmConfiguration {
            get => _model.RawAlarmConfiguration;
        }

        public byte[] RawSpecificParameters {
            get => _model.RawSpecificParameters;
        }



        public ChildDevicePropertiesViewModel(ChildDeviceModel model) : base(model)
        {
            Debug.Assert(model != null);
            _model = model;
        }

        /// <summary>
        /// Copy properties to another device properties.
        /// </summary>
        public override void CopyTo(DevicePropertiesViewModel target)
        {
            Debug.Assert(target != null);
            // Copying is left to the base override; this override only adds notifications, and
            // only when the target is itself a child device properties view model.
            base.CopyTo(target);
            // A target of another DevicePropertiesViewModel type gets the base copy but no child
            // notifications.
            if (target is ChildDevicePropertiesViewModel other)
            {
                // Every child property, including the read-only IDs and raw bytes, is announced by
                // name because all of the target's values may have changed at once.
                other.OnPropertyChanged(nameof(NetworkDeviceID));
                other.OnPropertyChanged(nameof(ChildDeviceID));

                other.OnPropertyChanged(nameof(ExpanderNumber));
                other.OnPropertyChanged(nameof(DeviceNumber));
                other.OnPropertyChanged(nameof(LinkIndex));
                other.OnPropertyChanged(nameof(FirmwareVersion));
                other.OnPropertyChanged(nameof(NeedLink));
                other.OnPropertyChanged(nameof(NeedUpdate));

                other.OnPropertyChanged(nameof(SupervisionPeriod));
                other.OnPropertyChanged(nameof(LinkFaultTimeout));
                other.OnPropertyChanged(nameof(AutoShutdownPeriod));
                other.OnPropertyChanged(nameof(IsAlarmLedEnabled));
                other.OnPropertyChanged(nameof(IsFaultLedEnabled));
                other.OnPropertyChanged(nameof(IsCommunicationLedEnabled));
                other.OnPropertyChanged(nameof(RawLedConfiguration));
                other.OnPropertyChanged(nameof(IsTamperEnabled));
                other.OnPropertyChanged(nameof(RawTamperConfiguration));
                other.OnPropertyChanged(nameof(IsInputLatchEnabled));
                other.OnPropertyChanged(nameof(RawAlarmConfiguration));
                other.OnPropertyChanged(nameof(RawSpecificParameters));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            // The model's own Clone gives the copy its own data; the cast relies on that Clone
            // returning a ChildDeviceModel.
            var cloned = (ChildDeviceModel)_model.Clone();
            var clone = new ChildDevicePropertiesViewModel(cloned);
            return clone;
        }
    }
}
