using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Shown in the design tool bar while one child device waits for its target network device.
    /// </summary>
    public partial class SingleChildDeviceAssignmentToolBarControl : AdaptableUserControl
    {
        public SingleChildDeviceAssignmentToolBarControl()
            : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            childDeviceTB.Text = Catalog.GetString("Child device association: ");
            selectTargetTB.Text = Catalog.GetString("Select target network device...");
        }
    }
}
