/*
 * Laptop or tablet use; Laptop, value 0, is the default.
 */
namespace GalraDor.TaurusConfigurator.WPF.View;

public enum InteractionMode
{
    Laptop = 0,
    Tablet = 1
}
