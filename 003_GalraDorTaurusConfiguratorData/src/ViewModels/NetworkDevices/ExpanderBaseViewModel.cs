/*
 * Abstract base for expanders that adds two byte settings, SupervisionPeriod and LinkFaultTimeout,
 * each from 0 to 255. Both read and write the shared _model through an ExpanderBaseModel cast and
 * notify only on a real change.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class ExpanderBaseViewModel : NetworkDeviceViewModel
    {
        private ExpanderBaseModel _Model
        {
            // The cast throws InvalidCastException when _model holds another model type.
            get { return (ExpanderBaseModel)_model; }
            set { _model = value; }
        }

        public Byte SupervisionPeriod
        {
            get { return _Model.SupervisionPeriod; }
            set
            {
                if (_Model.SupervisionPeriod != value)
                {
                    _Model.SupervisionPeriod = value;
                    RaisePropertyChanged(nameof(SupervisionPeriod));
                }
            }
        }

        public Byte LinkFaultTimeout
        {
            get { return _Model.LinkFaultTimeout; }
            set
            {
                if (_Model.LinkFaultTimeout != value)
                {
                    _Model.LinkFaultTimeout = value;
                    RaisePropertyChanged(nameof(LinkFaultTimeout));
                }
            }
        }

        internal ExpanderBaseViewModel(SystemViewModel system, ExpanderBaseModel model)
            : base(system, model)
        {
        }

        /// <summary>
        /// Passes the source on without copying its model; each sealed subclass then replaces
        /// _model with its own copy.
        /// </summary>
        internal ExpanderBaseViewModel(ExpanderBaseViewModel source)
            : base(source)
        {
        }
    }
}
