/*
 * Shows a help dialog whose code-behind only builds its XAML content and sets a translated window
 * title.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;


namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  /// <summary>
  ///   Interaction logic of HelpDialog.xaml.
  /// </summary>
  public partial class HelpDialog : AdaptableDialog
  {
    #region Constructors and Destructor

    public HelpDialog()
    {
      InitializeComponent();

      // Runs after InitializeComponent, so this title wins over any title set in XAML.
      ApplyLocalization();
    }
    #endregion

    #region Methods


    protected override void ApplyLocalization()
    {
      Title=Catalog.GetString("Help");
    }


    #endregion
  }
}
