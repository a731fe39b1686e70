/*
 * Abstract base for remote device links that holds the targeted device, which only subclasses can
 * set.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public abstract class RemoteDeviceLinkViewModel
    {
        public DeviceViewModel TargetDevice { get; protected set; }

        #region Constructors
        protected RemoteDeviceLinkViewModel()
        {
        }
        #endregion
    }
}
