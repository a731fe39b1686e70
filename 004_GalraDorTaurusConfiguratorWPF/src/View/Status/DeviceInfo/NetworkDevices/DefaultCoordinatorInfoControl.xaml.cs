using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

    /// <summary>
    /// Logica di interazione per DefaultCoordinatorInfoControl.xaml
    /// </summary>
    public partial class DefaultCoordinatorInfoControl : AdaptableUserControl
    {
        #region Constructors

        public DefaultCoordinatorInfoControl () : base(false)
        {
            //Il pannello non è modificabile dall'utente a priori: la lista delle periferiche noto lato gateway è un'informazione puramente statistica:
            //alla connessione di una periferica, il gateway setta anche lato software tutte le informazioni di indirizzamento.
            //Non ci sono quindi, in questo pannello, l'indirizzo M2M e la modalità VPAN, che vengono invece mostrati nei panel delle periferiche radio.

            InitializeComponent();
            // Runs after InitializeComponent so the named TextBlocks exist before their text is
            // set.
            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Nothing to adapt: the layout has no input to enable or disable in any mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode (InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Only rows this device has are labelled; its layout has no link quality, path, link or
        /// substitution rows, so those keys are absent.
        /// </summary>
        protected override void ApplyLocalization ()
        {
            deviceTB.Text = Catalog.GetString ($"Device:");
            radioAddressTB.Text = Catalog.GetString ($"Radio address:");
            uniqueIDTB.Text = Catalog.GetString ($"Unique ID");
            tamperTB.Text = Catalog.GetString ($"Tamper");
            generalFaultTB.Text = Catalog.GetString ($"General fault");
            fatalFaultTB.Text = Catalog.GetString ($"Fatal fault");
            psuFaultTB.Text = Catalog.GetString ($"PSU mains fault");
            psuBatteryFaultTB.Text = Catalog.GetString ($"PSU battery fault");
            psuBatteryChargerFaultTB.Text = Catalog.GetString ($"PSU battery charger fault");
            psuBatteryOCTB.Text = Catalog.GetString ($"PSU battery O/C");
        }

        #endregion Methods
    }
}
