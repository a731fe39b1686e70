/*
 * View models that compare by value and that can copy themselves into a target or clone
 * themselves.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public interface ITrackableViewModel<T> : IEquatable<T>
    {
        void CopyTo(T target);
        T Clone();
    }
}
