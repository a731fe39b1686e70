/*
 * Contract for view models whose refreshing is started and stopped by callers.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;

public interface IAutoRefreshViewModel
{
    void StartRefresh();
    void StopRefresh();
}
