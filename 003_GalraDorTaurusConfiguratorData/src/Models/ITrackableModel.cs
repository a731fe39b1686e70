/*
 * Models that compare by value and copy their state into another instance.
 */
namespace GalraDor.TaurusConfigurator.Data.Models
{
    public interface ITrackableModel<T> : System.IEquatable<T>
    {
        void CopyTo(T target);
    }
}
