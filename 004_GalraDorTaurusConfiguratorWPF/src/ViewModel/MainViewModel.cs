/*
 * Exposes a shared DataContextViewModel to bindings, with every getter reading straight through to
 * it, so this class holds no copy of the data. The CurrentSite setter writes back to the data
 * context and raises its own notification, but only when a different instance is assigned. The
 * constructor subscribes to the data context's PropertyChanged and re-raises only CurrentSite and
 * IsSelectionEnabled under the same names.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    public class MainViewModel : ObservableObject
    {
        private readonly DataContextViewModel _dataContext;
        public ReadOnlyNotifiableCollection<SiteViewModel> Sites
        {
            get { return _dataContext.Sites; }
        }

        public SiteViewModel CurrentSite
        {
            get { return _dataContext.CurrentSite; }
            set
            {
                // Compares references, not Equals, so assigning the same instance again is a no-op
                // that raises nothing, while a distinct but equal instance still replaces it.
                if (!ReferenceEquals(_dataContext.CurrentSite, value))
                {
                    _dataContext.CurrentSite = value;
                    OnPropertyChanged("CurrentSite");
                }
            }
        }

        /// <summary>
        /// No PropertyChanged is raised for this or the other collection properties, because the
        /// constructor forwards only two property names.
        /// </summary>
        public ReadOnlyNotifiableCollection<SystemViewModel> Systems
        {
            get { return _dataContext.Systems; }
        }

        public ReadOnlyNotifiableCollection<FloorViewModel> Floors
        {
            get { return _dataContext.Floors; }
        }

        public ReadOnlyNotifiableCollection<DeviceViewModel> Devices
        {
            get { return _dataContext.Devices; }
        }

        public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> NetworkLinks
        {
            get { return _dataContext.NetworkLinks; }
        }

        public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> DeniedNetworkLinks
        {
            get { return _dataContext.DeniedNetworkLinks; }
        }

        public bool IsSelectionEnabled
        {
            get { return _dataContext.IsSelectionEnabled; }
        }

        public MainViewModel(DataContextViewModel dataContext)
        {
            Debug.Assert(dataContext != null);

            _dataContext = dataContext;
            // The handler is a lambda that is never removed, so the data context keeps this view
            // model reachable for as long as the subscription lasts; every other property name is
            // ignored.
            _dataContext.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case "CurrentSite":
                        OnPropertyChanged("CurrentSite");
                        break;
                    case "IsSelectionEnabled":
                        OnPropertyChanged("IsSelectionEnabled");
                        break;
                }
            };

        }
    }
}
