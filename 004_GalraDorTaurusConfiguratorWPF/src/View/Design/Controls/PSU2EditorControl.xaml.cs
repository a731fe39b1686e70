/*
 * Shows localized labels for a power supply's mains fault and battery fault indicators.
 * Interaction mode changes leave this control unchanged.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.Controls
{
    public partial class PSU2EditorControl
    {
        public PSU2EditorControl()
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
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
