/*
 * Annotation view model that ties an IsChecked flag to a device node's selection and to the design
 * view model's multiple-selection set. Setting the flag selects or deselects the node, then adds
 * or removes the device shown as the annotation's content. The constructor subscribes to the
 * node's PropertyChanged. When single-selection mode is active and the node gets deselected, its
 * device is dropped from the multiple selection, even though IsChecked was never set.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Syncfusion.UI.Xaml.Diagram;
using System.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    public class MultipleSelectionAnnotationViewModel : AnnotationEditorViewModel
    {
        private readonly BaseDeviceNodeViewModel _node;
        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Null when Content is not a DeviceViewModel.
        /// </summary>
        public DeviceViewModel Device => Content as DeviceViewModel;

        public bool IsChecked
        {
            // The value is read from the device, not stored here, so it also reflects changes made
            // outside this annotation, such as the removal in node_PropertyChanged.
            get { return Device.IsInMultipleSelection; }
            set
            {
                if (value)
                {
                    _node.IsSelected = true;
                    _designVM.AddDeviceToMultipleSelection(Device);
                }
                else
                {
                    _node.IsSelected = false;
                    _designVM.RemoveDeviceFromMultipleSelection(Device);
                }
            }
        }

        public MultipleSelectionAnnotationViewModel(BaseDeviceNodeViewModel node, DesignViewModel designVM)
        {
            Debug.Assert(node != null);
            Debug.Assert(designVM != null);

            _node = node;
            _designVM = designVM;
            _node.PropertyChanged += node_PropertyChanged;            
        }

        private void node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BaseDeviceNodeViewModel node = sender as BaseDeviceNodeViewModel;

            // Only IsSelected changes matter here, and only when they come from a
            // BaseDeviceNodeViewModel.
            if (node != null && e.PropertyName == "IsSelected")
            {
                if (_designVM.IsSingleSelectionModeActive && !node.IsSelected)
                {
                    // kad je node trazen kao pojedinacni, a oznacen je selected,
                    // kad se periferija deselektuje, znaci da je oznacena nova periferija,
                    // te se ukida mogucnost trazenja posebne periferije
                    _designVM.RemoveDeviceFromMultipleSelection(node.Device);
                }
            }
        }
    }
}
