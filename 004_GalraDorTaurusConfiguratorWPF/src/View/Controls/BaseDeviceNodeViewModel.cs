/*
 * Presents one device as a diagram node. SetDevice takes a DeviceViewModel and does the setup: it
 * moves the property-change listener to the new device, copies its ID and position, builds a
 * single centred port and the annotation set, then lays out the annotation margins. The address
 * and mark annotations are rebuilt by every GetAnnotations call. The multi-floor annotation
 * outlives those rebuilds: it is created and removed only by SetOtherFloorDevices. Device,
 * RefreshSize and the identifier checks all read Content, so SetDevice must run before any of
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.UI.Xaml.Diagram;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System.Text.Json;
using System.Windows.Media.Animation;
using Syncfusion.UI.Xaml.Diagram.Controls;
using GetText;
using GalraDor.TaurusConfigurator.WPF.Services;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    public abstract class BaseDeviceNodeViewModel : NodeViewModel
    {
        #region members

        /// <summary>
        /// Checked only by Debug.Assert in the constructor. GetAnnotations uses it to decide
        /// whether the address annotation is highlighted as an error.
        /// </summary>
        protected readonly IBaseContextViewModel _context;

        protected const NodeConstraints DEFAULT_NODE_CONSTRAINTS = (NodeConstraints)1917308640305UL;

        protected const AnnotationConstraints DEFAULT_ANNOTATION_CONSTRAINTS = (AnnotationConstraints)131312;

        /// <summary>
        /// These two are replaced on every call to the base GetAnnotations, and RefreshSize writes
        /// their margins, so they must have been built before RefreshSize runs.
        /// </summary>
        private AnnotationEditorViewModel _addressAnnotation;
        private AnnotationEditorViewModel _markAnnotation;
        /// <summary>
        /// Non-null only while there are other-floor links. Because GetAnnotations appends it to
        /// every rebuilt collection, it survives annotation refreshes.
        /// </summary>
        private AnnotationEditorViewModel _multiFloorAnnotation;

        #endregion

        #region properties

        /// <summary>
        /// Corresponding device view model.
        /// </summary>
        public DeviceViewModel Device => (Content as DeviceViewModel);

        /// <summary>
        /// Device is null until SetDevice assigns Content, so this property and IsChildDevice
        /// require SetDevice to have run.
        /// </summary>
        public bool IsNetworkDevice =>
            DeviceIdentifierHelper.IsNetworkDevice(Device.Identifier);

        public bool IsChildDevice =>
            DeviceIdentifierHelper.IsChildDevice(Device.Identifier);

        /// <summary>
        /// The same instance is kept for the node's lifetime and filled only through
        /// SetOtherFloorDevices. It is also handed to the multi-floor annotation, which therefore
        /// sees later contents.
        /// </summary>
        public NotifiableCollection<RemoteDeviceLinkViewModel> OtherFloorDevices
        {
            get;
            private set;
        }

        /// <summary>
        /// Raised explicitly by SetOtherFloorDevices, because the collection changing does not
        /// notify this property.
        /// </summary>
        public bool HasMultiFloorLinks => OtherFloorDevices.Any();

        #endregion

        #region constructors

        /// <summary>
        /// Ports and annotations stay unset until SetDevice is called.
        /// </summary>
        public BaseDeviceNodeViewModel(IBaseContextViewModel dataContext)
        {
            Debug.Assert(dataContext != null);

            _context = dataContext;

            Constraints = DEFAULT_NODE_CONSTRAINTS;

            /// Z index is required to pop device horizontaly on top
            ZIndex = 2;

            OtherFloorDevices = new NotifiableCollection<RemoteDeviceLinkViewModel>();
        }

        #endregion

        #region methods

        /// <summary>
        /// Key of the App.xaml template whose button opens this diagram's other-floor devices
        /// dialog.
        /// </summary>
        protected abstract string MultiFloorAnnotationTemplateKey { get; }

        /// <summary>
        /// The listener goes through PropertyChangedEventManager, so the device holds it weakly.
        /// The previous device is detached first, so a node that gets a new device no longer reacts
        /// to the old one.
        /// </summary>
        public virtual void SetDevice(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            if (Content is DeviceViewModel oldDevice)
            {
                PropertyChangedEventManager.RemoveHandler(oldDevice, Device_PropertyChanged, string.Empty);
            }

            PropertyChangedEventManager.AddHandler(device, Device_PropertyChanged, string.Empty);

            // The port built in _SetPorts uses the same helper, so the node and its only port
            // share an ID.
            ID = FloorDiagramControlHelper.GetNodeID(device);
            Content = device;
            OffsetX = device.OffsetX;
            OffsetY = device.OffsetY;

            // Order matters: RefreshSize writes margins on the annotations that _SetAnnotations
            // has just created.
            _SetPorts(device);
            _SetAnnotations(device);
            RefreshSize();
        }

        /// <summary>
        /// Only these two properties trigger a rebuild. The rebuild creates new address and mark
        /// objects, so RefreshSize follows to give them margins.
        /// </summary>
        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is DeviceViewModel device)
            {
                if (e.PropertyName == nameof(DeviceViewModel.IsManufacturingDevice) ||
                    e.PropertyName == nameof(DeviceViewModel.IsInMultipleSelection))
                {
                    _SetAnnotations(device);
                    RefreshSize();
                }
            }
        }

        private void _SetPorts(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            // The offsets are fractions of the node's size, so 0.5, 0.5 places the single port at
            // the node centre.
            PortCollection ports = new PortCollection
            {
                new NodePortViewModel
                {
                    ID = FloorDiagramControlHelper.GetNodeID(device),
                    /// These are relative positions compared to icon position in center point of parent view model
                    NodeOffsetX = (0.5),
                    NodeOffsetY = (0.5),
                }
            };

            Ports = ports;
        }

        protected virtual AnnotationCollection GetAnnotations(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            // Evaluated once per call, so a change in validity shows only after RefreshAnnotations
            // or another rebuild.
            bool isValidVirtualAddress = _context.IsValidDeviceVirtualAddress(device, device.System);

            _addressAnnotation = new DoubleAddressAnnotationViewModel
            {
                Content = device,
                ReadOnly = true,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                TextHorizontalAlignment = TextAlignment.Center,
                Offset = new Point(0.0, 0.0),
                Highlight = isValidVirtualAddress ? Highlight.None : Highlight.Error,
                Constraints = DEFAULT_ANNOTATION_CONSTRAINTS
            };

            _markAnnotation = new DeviceMarkAnnotationViewModel
            {
                Content = device,
                ReadOnly = true,
                Offset = new Point(0.0, 0.0),
                Constraints = DEFAULT_ANNOTATION_CONSTRAINTS
            };

            AnnotationCollection annotations = new AnnotationCollection
            {
                _addressAnnotation,
                _markAnnotation
            };

            // Re-appending the existing multi-floor annotation keeps it visible after an address
            // or mark rebuild.
            if (_multiFloorAnnotation != null)
            {
                annotations.Add(_multiFloorAnnotation);
            }

            return annotations;
        }

        private void _SetAnnotations(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            Annotations = GetAnnotations(device);
        }

        private void _SetMultiFloorAnnotation(IEnumerable<RemoteDeviceLinkViewModel> otherFloorDevices)
        {
            // The annotation is created only when none exists and the list has items. A non-empty
            // list while one already exists leaves it untouched.
            if (_multiFloorAnnotation == null && otherFloorDevices != null && otherFloorDevices.Count() > 0)
            {
                DeviceViewModel device = Content as DeviceViewModel;

                _multiFloorAnnotation = new MultiFloorAnnotationViewModel
                {
                    Content = device,
                    OtherFloorDevices = otherFloorDevices,
                    ViewTemplate = (DataTemplate)Application.Current.FindResource(MultiFloorAnnotationTemplateKey),
                    ReadOnly = true,
                    Offset = new Point(0.0, 0.0),
                    Constraints = DEFAULT_ANNOTATION_CONSTRAINTS
                };

                // For example, IconWidth 32 gives a left margin of 32/2 + 2 = 18 and a bottom
                // margin of 16. RefreshSize repeats this formula.
                double extraMargin = (device.IconWidth / 2) + 2;
                _multiFloorAnnotation.Margin = new Thickness(extraMargin, 0, 0, 16);

                // If Annotations is not an AnnotationCollection, the new annotation is still
                // picked up by the next GetAnnotations.
                if (Annotations is AnnotationCollection annotations)
                {
                    annotations.Add(_multiFloorAnnotation);
                }
            }
            else if (_multiFloorAnnotation != null && (otherFloorDevices == null || otherFloorDevices.Count() == 0))
            {
                if (Annotations is AnnotationCollection annotations)
                {
                    annotations.Remove(_multiFloorAnnotation);
                }

                _multiFloorAnnotation = null;
            }
        }

        /// <summary>
        /// Passing null clears the links, which removes the multi-floor annotation.
        /// </summary>
        public void SetOtherFloorDevices(IEnumerable<RemoteDeviceLinkViewModel> otherDevices)
        {
            if (otherDevices != null)
            {
                OtherFloorDevices.ReplaceRange(otherDevices);
            }
            else
            {
                OtherFloorDevices.Clear();
            }

            // The persistent collection is passed rather than otherDevices, so the annotation
            // keeps referencing an object that later calls update in place.
            _SetMultiFloorAnnotation(OtherFloorDevices);

            OnPropertyChanged(nameof(OtherFloorDevices));
            OnPropertyChanged(nameof(HasMultiFloorLinks));
        }

        /// <summary>
        /// Call when icon size changes
        /// </summary>
        public virtual void RefreshSize()
        {
            // The 4 adds padding around the icon. For a 32x32 icon, the address annotation gets
            // margin (18, 36), centred under the icon, and the mark annotation gets (36, 36).
            double width = Device.IconWidth + 4;
            double height = Device.IconHeight + 4;

            _addressAnnotation.Margin = new Thickness(width / 2, height, 0, 0);
            _markAnnotation.Margin = new Thickness(width, height, 0, 0);

            if (_multiFloorAnnotation != null)
            {
                double extraMargin = (Device.IconWidth / 2) + 2;
                _multiFloorAnnotation.Margin = new Thickness(extraMargin, 0, 0, 16);
            }
        }

        /// <summary>
        /// Call when annotation colors change
        /// </summary>
        public virtual void RefreshAnnotations()
        {
            // New address and mark objects are created with a fresh validity highlight. Their
            // margins come only from a later RefreshSize.
            Annotations = GetAnnotations(Device);
        }

        #endregion
    }
}
