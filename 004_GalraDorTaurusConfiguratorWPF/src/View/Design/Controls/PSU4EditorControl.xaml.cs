using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls
{
    public partial class PSU4EditorControl
    {
        /// <summary>
        /// Shows localized labels for four power supply fault indicators: mains, battery, battery
        /// charger and battery O/C. Interaction mode changes leave this control unchanged.
        /// </summary>
        public PSU4EditorControl()
            : base(false)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the text blocks are created there.
            ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            mainFaultTB.Text = Catalog.GetString("Mains fault");
            batteryFaultTB.Text = Catalog.GetString("Battery fault");
            batteryChFaultTB.Text = Catalog.GetString("Battery charger fault");
            batteryOCTB.Text = Catalog.GetString("Battery O/C");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
