using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

    /// <summary>
    /// Logica di interazione per DefaultExpanderInfoControl.xaml
    /// </summary>
    public partial class DefaultExpanderInfoControl : AdaptableUserControl
    {
        #region Constructors

        public DefaultExpanderInfoControl () : base(false)
        {
            //Il pannello non è modificabile dall'utente a priori: la lista delle periferiche noto lato gateway è un'informazione puramente statistica:
            //alla connessione di una periferica, il gateway setta anche lato software tutte le informazioni di indirizzamento.
            //Non ci sono quindi, in questo pannello, l'indirizzo M2M e la modalità VPAN, che vengono invece mostrati nei panel delle periferiche radio.

            InitializeComponent();
            // Must run after InitializeComponent, which assigns the named TextBlocks; called
            // earlier, every label field would still be null.
            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Left empty on purpose: the layout holds only TextBlocks, so every interaction mode shows
        /// the same panel.
        /// </summary>
        protected override void AdaptUIToInteractionMode (InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Each literal is used as a translation key, so changing a word or a colon needs a
        /// matching catalog entry.
        /// </summary>
        protected override void ApplyLocalization ()
        {
            deviceTB.Text = Catalog.GetString ($"Device:");
            radioAddressTB.Text = Catalog.GetString ($"Radio address:");
            uniqueIDTB.Text = Catalog.GetString ($"Unique ID");
            linkQualityTB.Text = Catalog.GetString ($"Link quality (last valid read)");
            primaryPathTB.Text = Catalog.GetString ($"Primary path");
            backupPathTB.Text = Catalog.GetString ($"Backup path");
            tamperTB.Text = Catalog.GetString ($"Tamper");
            generalFaultTB.Text = Catalog.GetString ($"General fault");
            fatalFaultTB.Text = Catalog.GetString ($"Fatal fault");
            psuFaultTB.Text = Catalog.GetString ($"PSU mains fault");
            psuBatteryFaultTB.Text = Catalog.GetString ($"PSU battery fault");
            psuBatteryChargerFaultTB.Text = Catalog.GetString ($"PSU battery charger fault");
            psuBatteryOCTB.Text = Catalog.GetString ($"PSU battery O/C");
            linkTB.Text = Catalog.GetString ($"Link");
            substitutionAttemptTB.Text = Catalog.GetString ($"Substitution Attempt");
        }

        #endregion Methods
    }
}
