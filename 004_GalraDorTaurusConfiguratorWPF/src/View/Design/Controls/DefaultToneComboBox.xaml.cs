/*
 * Keeps a combo box and the DefaultTone of a ConventionalExpanderPropertiesViewModel in step by
 * hand. When the data context changes, the PropertyChanged subscription moves from the old view
 * model to the new one, and the new tone is pushed into the combo box. After that, DefaultTone
 * changes are mirrored into the combo box and selection changes are written back. Tones count from
 * 1 while indices count from 0.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls
{
    public partial class DefaultToneComboBox
    {
        public DefaultToneComboBox()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ConventionalExpanderPropertiesViewModel oldViewModel)
            {
                // Without this, a replaced view model would keep driving this combo box.
                oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            if (e.NewValue is ConventionalExpanderPropertiesViewModel newViewModel)
            {
                newViewModel.PropertyChanged += ViewModel_PropertyChanged;
                _SetDefaultTone(newViewModel.DefaultTone);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ConventionalExpanderPropertiesViewModel viewModel &&
                e.PropertyName == nameof(viewModel.DefaultTone))
            {
                _SetDefaultTone(viewModel.DefaultTone);
            }
        }

        private void ComboBoxAdv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is ConventionalExpanderPropertiesViewModel viewModel)
            {
                // Index 0 is stored as tone 1; with nothing selected the index is -1, so tone 0 is
                // stored.
                viewModel.DefaultTone = Convert.ToByte((defaultToneComboBox.SelectedIndex + 1));
            }
        }

        /// <summary>
        /// Tone 3 selects index 2; tone 0 gives index -1, which clears the selection.
        /// </summary>
        private void _SetDefaultTone(byte tone) => defaultToneComboBox.SelectedIndex = tone - 1;
    }
}
