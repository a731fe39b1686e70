/*
 * Edits a floor whose DataContext is expected to be a FloorEditorViewModel. On load, the control
 * subscribes to the view model's request to pick a background image, and on unload it removes that
 * subscription. The request is answered with a file dialog that lists every installed image
 * decoder; the chosen file is loaded and stored as bytes on the view model's NewFloor.
 * Interaction-mode adaptation does nothing.
 */
using Microsoft.Win32;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GalraDor.TaurusConfigurator.WPF;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// User control to edit floors
    /// </summary>
    public partial class FloorEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Captured on Loaded. It stays null when the DataContext is not a FloorEditorViewModel,
        /// and in that case no handler is attached.
        /// </summary>
        private FloorEditorViewModel _floorEditorVM = null;

        /// <summary>
        /// Constructor for the floor editor control
        /// </summary>
        public FloorEditorControl() : base(false)
        {
            this.InitializeComponent();
            this.ApplyLocalization();
        }


        /// <summary>
        /// Adapts the control to the given interaction mode.
        /// </summary>
        /// <param name="interactionMode"></param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Read at load time rather than in the constructor, so an inherited or later-assigned
            // DataContext is picked up.
            _floorEditorVM = this.DataContext as FloorEditorViewModel;
            if (_floorEditorVM != null)
            {
                // Removing before adding keeps a control that is loaded again after an unload from
                // subscribing twice and opening two dialogs for one request.
                _floorEditorVM.RequestSelectBackgroundImage -= this._floorEditorVM_RequestSelectBackgroundImage;
                _floorEditorVM.RequestSelectBackgroundImage += this._floorEditorVM_RequestSelectBackgroundImage;
            }

            // Collapses this grid row on every load by giving it zero height.
            rowToHide.Height = new GridLength(0);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_floorEditorVM != null)
            {
                // Detaches the handler so the view model no longer holds a delegate to this
                // control after it leaves the tree.
                _floorEditorVM.RequestSelectBackgroundImage -= this._floorEditorVM_RequestSelectBackgroundImage;
            }
        }

        private void _floorEditorVM_RequestSelectBackgroundImage(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = GettextHelper.Catalog.GetString("Select a background image...");
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            // Decoders are sorted by FormatDescription so the extension list comes out in a stable
            // order.
            var imgDecoders = from d in ImageCodecInfo.GetImageDecoders() orderby d.FormatDescription select d;
            // Each decoder's FilenameExtension is already a semicolon-separated pattern list, for
            // example "*.BMP;*.DIB". Joining the lists with ";" gives one combined pattern, and
            // the filter becomes "All image files|*.BMP;*.DIB;...".
            string allImgExtensions = string.Join(";", imgDecoders.Select(d => d.FilenameExtension).ToArray());
            openFileDialog.Filter = GettextHelper.Catalog.GetString("All image files") + "|" + allImgExtensions;

            var dialogResult = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; with no value or on cancel the current background
            // stays as it is (the Clear button removes it).
            if (dialogResult.HasValue)
            {
                if (dialogResult.Value)
                {
                    // The handler is only subscribed when _floorEditorVM is non-null, so the view
                    // model is available here.
                    BitmapImage theBitmap = BitmapImageHelper.CreateFromFile(openFileDialog.FileName);

                    // The bytes returned by GetPngEncodedRawBytes replace NewFloor's background;
                    // the floor itself is saved through the view model.
                    _floorEditorVM.NewFloor.BackgroundImage = BitmapImageHelper.GetPngEncodedRawBytes(theBitmap);
                }
            }

        }


        /// <summary>
        /// Applies the localization to the controls.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.descriptionTB.Text = GettextHelper.Catalog.GetString("Description:");
            this.backgroundTB.Text = GettextHelper.Catalog.GetString("Background");
            this.scaleFactorTB.Text = GettextHelper.Catalog.GetString("Scale factor");
            this.selectBackgroundButton.ToolTip = GettextHelper.Catalog.GetString("Select background");
            this.clearBackgroundButton.ToolTip = GettextHelper.Catalog.GetString("Clear background");
            this.applyButton.Content = GettextHelper.Catalog.GetString("Apply");
            this.okButton.Content = GettextHelper.Catalog.GetString("OK");
            this.cancelButton.Content = GettextHelper.Catalog.GetString("Cancel");
            this.BuildingTB.Text = GettextHelper.Catalog.GetString("Building: ");
        }
    }
}
