/*
 * Row model for one device in the FCP validation list. Name, description, image and loop address
 * text are produced once in the constructor through converters shared by all instances. Result and
 * Severity stay settable so the importer can record the outcome after creation. An empty Result
 * means no problem was found.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Converters;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using System.Globalization;
using GalraDor.TaurusConfigurator.Data.Models;
using DataTypes = GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public class FCPValdationItem
    {
        /// <summary>
        /// Static fields created once in the static constructor, each differing only in its Output
        /// type.
        /// </summary>
        private static readonly DeviceIdentifierToResourceConverter _imageConverter;
        private static readonly DeviceIdentifierToResourceConverter _nameConverter;
        private static readonly DeviceIdentifierToResourceConverter _descriptionConverter;
        private static readonly VirtualAddressToStringConverter _virtualAddressConverter;

        private readonly DeviceViewModel _device;

        public BitmapImage Image { get; private set; }
        public SystemViewModel System { get; set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string LoopAddress { get; private set; }
        public string Result { get; set; }
        /// <summary>
        /// Starts at the value passed in. The importer passes the default and sets Error when it
        /// records a problem.
        /// </summary>
        public DataTypes.Severity Severity { get; internal set; }

        static FCPValdationItem()
        {
            _imageConverter = new DeviceIdentifierToResourceConverter()
            {
                Output = DeviceIdentifierToResourceConverter.OutputType.Image
            };
            _nameConverter = new DeviceIdentifierToResourceConverter()
            {
                Output = DeviceIdentifierToResourceConverter.OutputType.Name
            };
            _descriptionConverter = new DeviceIdentifierToResourceConverter()
            {
                Output = DeviceIdentifierToResourceConverter.OutputType.Description
            };
            _virtualAddressConverter = new VirtualAddressToStringConverter();

        }
        /// <summary>
        /// The device must not be null, while the system may be. Texts are converted with
        /// CurrentUICulture at construction, and since their setters are private they do not follow
        /// a later culture change.
        /// </summary>
        public FCPValdationItem(SystemViewModel system, DeviceViewModel device, DataTypes.Severity severity)
        {
            Debug.Assert(device != null);
            System = system;
            _device = device;
            Severity = severity;

            var culture = CultureInfo.CurrentUICulture;

            Name = (string)_nameConverter.Convert(_device.Identifier, typeof(string), null, culture);
            Description = (string)_descriptionConverter.Convert(_device.Identifier, typeof(string), null, culture);
            Image = (BitmapImage)_imageConverter.Convert(_device.Identifier, typeof(BitmapImage), null, culture);
            LoopAddress = (string)_virtualAddressConverter.Convert(_device.VirtualAddress, typeof(string), null, culture);
        }
    }
}
