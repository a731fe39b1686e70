/*
 * Screen orientation; Landscape, value 0, is the default.
 */
namespace GalraDor.TaurusConfigurator.WPF.View;

public enum Orientation
{
    Landscape = 0,
    Portrait = 1
}
