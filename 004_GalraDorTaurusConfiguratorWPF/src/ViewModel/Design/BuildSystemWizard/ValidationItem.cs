/*
 * Builds one row of a validation list for the build-system wizard. A row holds a device's display
 * data (image, name, description, radio and virtual address strings) together with a severity, a
 * colour-coded result and a message. One constructor makes a row that is not tied to any device.
 * The other fills the display fields from a device, and the caller then sets the outcome fields
 * through an object initializer.
 */
using System.Diagnostics;
using System.Globalization;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Converters;

using System.Windows.Media.Imaging;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard {
    public class ValidationItem {
        public BitmapImage Image { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string RadioAddress { get; private set; }
        public string VirtualAddress { get; private set; }
        /// <summary>
        /// These three setters are internal so that helpers in the same assembly can set the
        /// outcome in an object initializer after calling the device constructor.
        /// </summary>
        public Severity Severity { get; internal set; }
        public ValidationResult Result { get; internal set; }
        public string ResultString { get; internal set; }

        /// <summary>
        /// The converters are static and shared by every row, each set once to its output mode, and
        /// their Convert method is called directly rather than through a binding.
        /// </summary>
        private static readonly DeviceIdentifierToResourceConverter _imageConverter = new DeviceIdentifierToResourceConverter() { Output = DeviceIdentifierToResourceConverter.OutputType.Image };
        private static readonly DeviceIdentifierToResourceConverter _nameConverter = new DeviceIdentifierToResourceConverter() { Output = DeviceIdentifierToResourceConverter.OutputType.Name };
        private static readonly DeviceIdentifierToResourceConverter _descriptionConverter = new DeviceIdentifierToResourceConverter() { Output = DeviceIdentifierToResourceConverter.OutputType.Description };
        private static readonly DeviceAddressToStringConverter _radioAddressConverter = new DeviceAddressToStringConverter();
        private static readonly VirtualAddressToStringConverter _virtualAddressConverter = new VirtualAddressToStringConverter();
        /// <summary>
        /// Used for problems that belong to no device, so Image, Name, Description and both address
        /// strings stay null. The assertion only runs in debug builds.
        /// </summary>
        internal ValidationItem(Severity severity, ValidationResult result, string resultString) {
            Debug.Assert(!string.IsNullOrEmpty(resultString));
            this.Severity = severity;
            this.Result = result;
            this.ResultString = resultString;
        }

        /// <summary>
        /// Fills only the display fields, using the current UI culture. Severity and Result keep
        /// their default values and ResultString stays null until the caller sets them.
        /// </summary>
        internal ValidationItem(DeviceViewModel device) {
            Debug.Assert(device != null);
            CultureInfo culture = CultureInfo.CurrentUICulture;
            this.Name = (string)_nameConverter.Convert(device.Identifier, typeof(string), null, culture);
            this.Description = (string)_descriptionConverter.Convert(device.Identifier, typeof(string), null, culture);
            this.Image = (BitmapImage)_imageConverter.Convert(device.Identifier, typeof(BitmapImage), null, culture);
            this.RadioAddress = (string)_radioAddressConverter.Convert(device.Address, typeof(string), null, culture);
            this.VirtualAddress = (string)_virtualAddressConverter.Convert(device.VirtualAddress, typeof(string), null, culture);
        }

    } // class ValidationItem
} // GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard
