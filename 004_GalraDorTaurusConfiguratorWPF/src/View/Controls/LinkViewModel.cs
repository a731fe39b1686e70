/*
 * Diagram connector view model that holds a link type, fixed once in the constructor, and a link
 * quality that raises a change notification only when its value actually changes.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using Syncfusion.UI.Xaml.Diagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    public class LinkViewModel : ConnectorViewModel
    {
        private LinkQuality _linkQuality;
        public LinkType LinkType { get; private set; }
        // ovo je property linkQuality za opisivanja kakav jelink (na sta se odnosi)
        public LinkQuality LinkQuality 
        { 
            get => _linkQuality;
            // The setter is protected, so only this class or a subclass can change the quality.
            protected set
            {
                if (_linkQuality != value)
                {
                    _linkQuality = value;
                    OnPropertyChanged(nameof(LinkQuality));
                }
            }

        }

        public LinkViewModel(LinkType linkType)
        {
            LinkType = linkType;
            LinkQuality = LinkQuality.Excellent;
        }
    }
}
