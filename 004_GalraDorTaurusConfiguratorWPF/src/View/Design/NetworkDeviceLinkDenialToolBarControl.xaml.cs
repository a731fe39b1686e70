using GalraDor.TaurusConfigurator.Shared.View;


namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
  /// <summary>
  ///   Interaction logic of NetworkDeviceLinkDenialToolBarControl.xaml.
  /// </summary>
  public partial class NetworkDeviceLinkDenialToolBarControl : AdaptableUserControl
  {
    #region Constructors and Destructor

    public NetworkDeviceLinkDenialToolBarControl()
      : base(false)
    {
      InitializeComponent();

      // The label's trailing space separates it from the hint that follows in the horizontal
      // panel.
      netDevTB.Text      =GettextHelper.Catalog.GetString("Network device link denial: ");
      selectTargetTB.Text=GettextHelper.Catalog.GetString("Select target network device...");
    }
    #endregion

    #region Methods


    protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
    {
      // Tablet mode adds 4 of vertical margin. Other modes keep only the 4 side margins from
      // the XAML.
      if (interactionMode==InteractionMode.Tablet)
        textStackPanel.Margin=new System.Windows.Thickness(uniformLength: 4.0);
      else textStackPanel.Margin=new System.Windows.Thickness(left: 4.0, top: 0.0, right: 4.0, bottom: 0.0);
    }


    #endregion
  }
}
