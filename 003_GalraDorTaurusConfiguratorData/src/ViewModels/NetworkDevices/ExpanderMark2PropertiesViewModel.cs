/*
 * Gives Mark2 expanders the expander properties with no extra settings, keeping its own typed
 * model reference so that cloning yields a Mark2 view model rather than a plain expander one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Expander Mark2 Device Properties ViewModel -------------------------
    public class ExpanderMark2PropertiesViewModel : ExpanderPropertiesViewModel, IPSU2PropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly ExpanderMark2Model _model;

        // INTERFACE

        // CONSTRUCTORS
        //
        public ExpanderMark2PropertiesViewModel(ExpanderMark2Model model)
            : base(model)
        {
            System.Diagnostics.Debug.Assert(model != null);

            _model = model;
        }

        // METHODS

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // Without this override the inherited Clone would build a plain
            // ExpanderPropertiesViewModel; here the cloned model is cast back to
            // ExpanderMark2Model and wrapped in this type.
            var clone_Model = (ExpanderMark2Model)_model.Clone();
            var clone_ViewModel = new ExpanderMark2PropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
