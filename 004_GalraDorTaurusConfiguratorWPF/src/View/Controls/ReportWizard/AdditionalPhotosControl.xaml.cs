/*
 * Lets the user edit a list of photos shown in a list view. The add button opens an image file
 * dialog and appends a PhotoItem for each chosen path. The remove button drops the selected item.
 * Both buttons act only when the list view's ItemsSource is an ObservableCollection of PhotoItem,
 * so the list is changed in place and the view updates through collection notifications. Column
 * headers and button tooltips come from the gettext catalog.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.ReportWizard
{
    /// <summary>
    /// Interaction logic for AdditionalPhotosControl.xaml
    /// </summary>
    public partial class AdditionalPhotosControl : AdaptableUserControl
    {
        /// <summary>
        /// Constructor of <see cref="AdditionalPhotosControl"/>
        /// </summary>
        public AdditionalPhotosControl() : base(false)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it writes to the named columns and
            // buttons that InitializeComponent creates.
            ApplyLocalization();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == addButton)
            {
                // If ItemsSource is unset or is another collection type, the click does nothing.
                var scanPhotos = listView.ItemsSource as ObservableCollection<PhotoItem>;
                if (scanPhotos != null)
                {
                    var initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    var fileDialog = DialogHelper.CreateOpenImageDialog(initialDirectory);

                    var owner = DialogHelper.TryGetActiveWindow();
                    // ShowDialog returns a nullable bool, so a cancelled dialog (false) or a null
                    // result both count as no selection.
                    if (fileDialog.ShowDialog(owner) ?? false)
                    {
                        foreach (var path in fileDialog.FileNames)
                        {
                            var newScanPhoto = new PhotoItem() { Path = path };
                            scanPhotos.Add(newScanPhoto);
                        }
                        // Select last file for focus
                        listView.SelectedIndex = scanPhotos.Count - 1;
                    }
                }
            }

            if (sender == removeButton)
            {
                var photos = listView.ItemsSource as ObservableCollection<PhotoItem>;
                var selectedPhoto = listView.SelectedItem as PhotoItem;
                // Clicking remove with nothing selected leaves the list unchanged.
                if (photos != null && selectedPhoto != null)
                {
                    photos.Remove(selectedPhoto);
                }
            }
        }

        protected override void ApplyLocalization()
        {
            photoColumn.Header = WPF.GettextHelper.Catalog.GetString("Photo");
            descriptionColumn.Header = WPF.GettextHelper.Catalog.GetString("Description");
            addButton.ToolTip = WPF.GettextHelper.Catalog.GetString("Add photo");
            removeButton.ToolTip = WPF.GettextHelper.Catalog.GetString("Remove photo");
        }
    }
}
