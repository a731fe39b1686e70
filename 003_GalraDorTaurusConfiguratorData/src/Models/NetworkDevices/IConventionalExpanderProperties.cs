/*
 * Extends ICoordinatorProperties, not IExpanderProperties, and adds a settable default tone byte.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IConventionalExpanderProperties : ICoordinatorProperties
    {
        #region Properties

        byte DefaultTone { get; set; } 

        #endregion
    }
}
