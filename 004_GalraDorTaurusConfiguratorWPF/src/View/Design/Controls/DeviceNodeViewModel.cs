/*
 * A diagram node for the design view that mirrors a device. When the node is moved, its offsets
 * are written back to the device's properties and the device is updated through the design view
 * model, except while SetDevice is running. For child devices in the current system it adds a
 * read-only multiple-selection annotation, which RefreshSize then shifts to the right of the
 * device icon.
 */
using System.Windows;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.UI.Xaml.Diagram;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls;

public class DeviceNodeViewModel : BaseDeviceNodeViewModel
{
    /// <summary>
    /// The context given to the base constructor, cast to DesignViewModel; null if the context is
    /// another type.
    /// </summary>
    private DesignViewModel _designVM
    {
        get
        {
            return _context as DesignViewModel;
        }
    }

    /// <summary>
    /// True only during SetDevice, so offsets applied while assigning a device are not written back
    /// to it.
    /// </summary>
    private bool _disableOffsetSynchronization = false;

    private AnnotationEditorViewModel _multipleSelectionAnnotation;

    public DeviceNodeViewModel(DesignViewModel designVM) : base(designVM) { }

    protected override string MultiFloorAnnotationTemplateKey => "designMultiFloorAnnotationTemplate";

    protected override void OnPropertyChanged(string name)
    {
        if (!_disableOffsetSynchronization && Device != null)
        {
            // Either offset changing copies both, then calls UpdateDevice with false; the base
            // notification runs afterwards in every case.
            if (name == nameof(OffsetX) || name == nameof(OffsetY))
            {
                Device.Properties.OffsetX = OffsetX;
                Device.Properties.OffsetY = OffsetY;

                _designVM.UpdateDevice(Device, false);
            }
        }

        base.OnPropertyChanged(name);
    }

    public override void SetDevice(DeviceViewModel device)
    {
        Debug.Assert(device != null);

        _disableOffsetSynchronization = true;

        base.SetDevice(device);

        _disableOffsetSynchronization = false;
    }

    protected override AnnotationCollection GetAnnotations(DeviceViewModel device)
    {
        // The annotation is kept in a field so RefreshSize can reposition it, and it is cleared
        // when not needed so an old one is not moved.
        AnnotationCollection annotations = base.GetAnnotations(device);

        if (device.System.SystemID == _designVM.CurrentSystem.SystemID &&
            Data.DataTypes.Devices.DeviceIdentifierHelper.IsChildDevice(device.Identifier))
        {
            _multipleSelectionAnnotation = new MultipleSelectionAnnotationViewModel(this, _designVM)
            {
                Content = device,
                ReadOnly = true,
                Offset = new Point(0, 0),
                Constraints = AnnotationConstraints.ReadOnly | AnnotationConstraints.Interaction | AnnotationConstraints.Visual
            };

            annotations.Add(_multipleSelectionAnnotation);
        }
        else
        {
            _multipleSelectionAnnotation = null;
        }

        return annotations;
    }

    public override void RefreshSize()
    {
        base.RefreshSize();

        // For example, an icon width of 32 gives a left margin of 36.
        double offsetX = Device.IconWidth + 4;

        if (_multipleSelectionAnnotation != null)
        {
            _multipleSelectionAnnotation.Margin = new Thickness(offsetX, 0, 0, 0);
        }
    }
}
