/*
 * Builds a legend that explains the status symbols: each device state is drawn as a coloured shape
 * and each link quality level as a coloured line stroke. The constructor first loads the XAML
 * layout, then applies the translated labels, then fills the shapes and strokes. The shapes come
 * from IconShapeHelper and the colours from BaseColorConverter's constants. Interaction mode
 * changes have no effect on this control.
 */
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using System.Windows.Media;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using static GalraDor.TaurusConfigurator.WPF.Converters.BaseColorConverter;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class HelpControl : Shared.View.AdaptableUserControl
    {
        public HelpControl() : base(false)
        {
            // InitializeComponent must run first: ApplyLocalization and the shape assignments
            // write to elements named in the XAML, which are null until it has run.
            this.InitializeComponent();
            this.ApplyLocalization();

            // Each device state gets both a colour and a distinct shape, so the states can be told
            // apart without relying on colour alone. The new shape replaces any existing Child of
            // its host element.
            Brush unknownBrush = new SolidColorBrush(COLOR_UNKNOWN);
            this.deviceUnknown.Child = IconShapeHelper.CreateDiamond(this.deviceUnknown, unknownBrush);

            Brush standbyBrush = new SolidColorBrush(COLOR_DARK_GREEN);
            this.deviceStandby.Child = IconShapeHelper.CreateRectangle(this.deviceStandby, standbyBrush);

            Brush faultBrush = new SolidColorBrush(COLOR_YELLOW);
            this.deviceFault.Child = IconShapeHelper.CreateEllipse(this.deviceFault, faultBrush);

            Brush alarmBrush = new SolidColorBrush(COLOR_RED);
            this.deviceAlarm.Child = IconShapeHelper.CreateTriangle(this.deviceAlarm, alarmBrush);

            // Links get only a stroke colour and no shape. There are five link levels against four
            // device states, and light green is used for links only.
            this.linkUnknown.Stroke = new SolidColorBrush(COLOR_UNKNOWN);
            this.linkExcellent.Stroke = new SolidColorBrush(COLOR_DARK_GREEN);
            this.linkGood.Stroke = new SolidColorBrush(COLOR_LIGHT_GREEN);
            this.linkPoor.Stroke = new SolidColorBrush(COLOR_YELLOW);
            this.linkBad.Stroke = new SolidColorBrush(COLOR_RED);
        }

        #region Interface de l'AdaptableUserControl
        /// <summary>
        /// Adapte l'IHM au mode d'interaction.
        /// </summary>
        /// <param name="interactionMode">Mode d'interaction</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Does nothing, so the legend looks the same in every interaction mode.
            return;
        }
        #endregion

        #region Localisation
        /// <summary>
        /// Applique la localisation.
        /// </summary>
        protected override void ApplyLocalization()
        {
            // Section headings are set through Text, and the individual legend entries below them
            // through Content.
            this.netChildDeviceLabel.Text = Catalog.GetString("Network / Child devices:");

            this.noInfoLabel.Content = Catalog.GetString("No information");
            this.okStandbyLabel.Content = Catalog.GetString("Ok / standby");
            this.faultLabel.Content = Catalog.GetString("Fault");
            this.alarmLabel.Content = Catalog.GetString("Alarm (child devices only)");

            this.linkLabel.Text = Catalog.GetString("Links:");

            this.noLinkQualityLabel.Content = Catalog.GetString("No link quality information");
            this.excellentLinkQualityLabel.Content = Catalog.GetString("Excellent link quality");
            this.goodLinkQualityLabel.Content = Catalog.GetString("Good link quality");
            this.poorLinkQualityLabel.Content = Catalog.GetString("Poor link quality");
            this.badLinkQualityLabel.Content = Catalog.GetString("Bad link quality");
        }
        #endregion
    }
}
