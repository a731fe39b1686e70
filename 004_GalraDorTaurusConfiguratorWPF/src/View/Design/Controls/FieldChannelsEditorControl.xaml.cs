/*
 * Fills two field channel selectors from an IChannelsProvider whenever the data context becomes a
 * NetworkDevicePropertiesViewModel, and keeps their selections locked together by index. The
 * provider is fetched through the service locator only outside the designer.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.Services;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls
{
    public partial class FieldChannelsEditorControl : UserControl
    {
        private readonly IChannelsProvider _channelsProvider;

        public FieldChannelsEditorControl()
        {
            InitializeComponent();

            // In design mode no provider is resolved, and the field stays null.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _channelsProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<IChannelsProvider>();
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is NetworkDevicePropertiesViewModel viewModel)
            {
                // The provider works from the view model's current FieldChannelA and returns one
                // item list for each selector.
                _channelsProvider.GetFieldChannels(viewModel.FieldChannelA,
                    out var firstSelectionItems, out var secondSelectionItems);

                fieldChannelASelector.ItemsSource = firstSelectionItems;
                fieldChannelBSelector.ItemsSource = secondSelectionItems;
            }
        }

        private void FieldChannelSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing entry n in either selector selects entry n in the other, so the two lists
            // are paired by position. Setting the index a selector already has raises no further
            // SelectionChanged, which ends the echo.
            if (sender == fieldChannelASelector)
            {
                fieldChannelBSelector.SelectedIndex = fieldChannelASelector.SelectedIndex;
            }

            if (sender == fieldChannelBSelector)
            {
                fieldChannelASelector.SelectedIndex = fieldChannelBSelector.SelectedIndex;
            }
        }
    }
}
