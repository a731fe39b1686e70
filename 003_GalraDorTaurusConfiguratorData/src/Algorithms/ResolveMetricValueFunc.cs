/*
 * Delegate type that maps a raw double and a bool flag to a double.
 */
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public delegate double NormalizeFunction(double rawValue, bool parameter);
}
