/*
 * Abstract base for coordinator-type network devices. It exposes editable FCP panel and loop
 * numbers and TonesPeriod, plus a read-only virtual address range and child-device limit taken
 * from CoordinatorModel. Its constructors pass straight to NetworkDeviceViewModel, leaving model
 * copying to subclasses.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class CoordinatorViewModel : NetworkDeviceViewModel
    {
        private CoordinatorModel _Model
        {
            // Uses as instead of a cast, so a model of another type yields null here, and the
            // accessors below then throw NullReferenceException rather than InvalidCastException.
            get { return _model as CoordinatorModel; }
            set { _model = value; }
        }

        /// <summary>
        /// Reads and writes through the inherited Model property, not _Model. Null is a valid value
        /// and is announced when it replaces a number.
        /// </summary>
        public override UInt16? FCPNumber
        {
            get { return Model.FCPNumber; }
            set
            {
                if (Model.FCPNumber != value)
                {
                    Model.FCPNumber = value;
                    RaisePropertyChanged(nameof(FCPNumber));
                }
            }
        }

        public override UInt16? FCPLoopNumber
        {
            get { return Model.FCPLoopNumber; }
            set
            {
                if (Model.FCPLoopNumber != value)
                {
                    Model.FCPLoopNumber = value;
                    RaisePropertyChanged(nameof(FCPLoopNumber));
                }
            }
        }


        /// <summary>
        /// MinVirtualAddress, MaxVirtualAddress and MaxChildDevices have no setters; their values
        /// come only from the model.
        /// </summary>
        public UInt16 MinVirtualAddress
        {
            get { return _Model.MinVirtualAddress; }
        }

        public UInt16 MaxVirtualAddress
        {
            get { return _Model.MaxVirtualAddress; }
        }

        public Int32 MaxChildDevices
        {
            get { return _Model.MaxChildDevices; }
        }


        public Byte TonesPeriod
        {
            get { return _Model.TonesPeriod; }
            set
            {
                if (_Model.TonesPeriod != value)
                {
                    _Model.TonesPeriod = value;
                    RaisePropertyChanged(nameof(TonesPeriod));
                }
            }
        }

        internal CoordinatorViewModel(SystemViewModel system, CoordinatorModel model)
            : base(system, model)
        {
        }

        internal CoordinatorViewModel(CoordinatorViewModel source)
            : base(source)
        {
        }
    }
}
