/*
 * View-model counterpart of ITrackableModel: value equality plus copying state into a target.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public interface ITrackableViewModel<T> : System.IEquatable<T>
    {
        void CopyTo(T target);
    }
}
