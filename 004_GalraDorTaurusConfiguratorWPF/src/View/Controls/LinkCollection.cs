/*
 * Collection type for link view models that adds nothing beyond a parameterless constructor.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    public class LinkCollection : NotifiableCollection<LinkViewModel>
    {
        public LinkCollection()
        {
        }
    }
}
