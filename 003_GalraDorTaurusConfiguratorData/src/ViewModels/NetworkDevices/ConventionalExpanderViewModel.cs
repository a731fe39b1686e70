/*
 * Sealed view model over ConventionalExpanderModel. Unlike the other expanders it derives from
 * CoordinatorViewModel, so it carries the FCP numbers, virtual address limits and TonesPeriod,
 * plus its own DefaultTone.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class ConventionalExpanderViewModel : CoordinatorViewModel
    {
        private ConventionalExpanderModel _Model
        {
            get { return (ConventionalExpanderModel)_model; }
            set { _model = value; }
        }

        /// <summary>
        /// A byte tone setting, 0 to 255, using the same compare-then-notify setter pattern.
        /// </summary>
        public Byte DefaultTone
        {
            get { return _Model.DefaultTone; }
            set
            {
                if (_Model.DefaultTone != value)
                {
                    _Model.DefaultTone = value;
                    RaisePropertyChanged(nameof(DefaultTone));
                }
            }
        }

        internal ConventionalExpanderViewModel(SystemViewModel system, ConventionalExpanderModel model)
            : base(system, model)
        {
        }

        internal ConventionalExpanderViewModel(ConventionalExpanderViewModel source)
            : base(source)
        {
            Debug.Assert(source != null);

            // Assigned after base(source), so the clone holds a new ConventionalExpanderModel
            // built from the source's model.
            _Model = new ConventionalExpanderModel(source._Model);
        }
    }
}
