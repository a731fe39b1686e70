using System;
using System.Diagnostics;
using System.Media;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Base of the dialogs that add a device to the current system from a read QR code or barcode.
    /// </summary>
    public class QRCodeInputDialog : AdaptableDialog
    {
        #region Fields

        protected readonly DesignViewModel _designVM;
        protected readonly IDialogService _dialogService;

        #endregion

        #region Constructors

        public QRCodeInputDialog(DesignViewModel designVM, IDialogService dialogService)
        {
            Debug.Assert(designVM != null);

            _designVM = designVM;
            _dialogService = dialogService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the device the code names to the current system and returns its identifier. Text
        /// that is no device code returns null with the reason in error; a device code that cannot
        /// be added throws QRCodeException.
        /// </summary>
        protected DeviceIdentifier? _HandleQRCode(string text, out string error)
        {
            BarcodeData barcodeData = BarcodeData.FromString(OEMVariant.Unrestricted, text);
            if (barcodeData == null)
            {
                error = Catalog.GetString("Unknown code");
                return null;
            }

            error = string.Empty;
            DeviceIdentifier identifier = barcodeData.DeviceIdentifier;

            if (_designVM.ContainsUniqueID(barcodeData.UniqueID))
            {
                throw new QRCodeException(Catalog.GetString("UniqueID already present in the system"));
            }

            if (!_designVM.CanAddDevice(identifier, out _))
            {
                throw new QRCodeException(Catalog.GetString("The device cannot be added to the current system"));
            }

            try
            {
                if (DeviceIdentifierHelper.IsNetworkDevice(identifier))
                {
                    _designVM.AddNetworkDevice(identifier, barcodeData.UniqueID);
                }
                else
                {
                    _designVM.AddChildDevice(identifier, barcodeData.UniqueID);
                }
            }
            catch (InvalidOperationException exception)
            {
                throw new QRCodeException(exception.Message);
            }

            return identifier;
        }

        protected void _PlaySuccessSound()
        {
            SystemSounds.Asterisk.Play();
        }

        protected void _PlayFailureSound()
        {
            SystemSounds.Hand.Play();
        }

        #endregion
    }
}
