/*
 * Holds the checkbox for the alternative color scheme and sets its localized caption at
 * construction. ApplyLocalization must run after InitializeComponent, which creates the checkbox.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Settings
{
    /// <summary>
    /// Interaction logic for OtherSettingsControl.xaml
    /// </summary>
    public partial class OtherSettingsControl : AdaptableUserControl
    {
        public OtherSettingsControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            // The whole caption, including the note in parentheses, is one catalog key, so a
            // translation must match this exact string.
            useAlternativeColorsCB.Content = Catalog.GetString("Use alternative color schema (replace green with blue)");
        }
    }
}
