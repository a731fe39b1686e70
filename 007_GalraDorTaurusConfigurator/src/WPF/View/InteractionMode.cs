namespace GalraDor.TaurusConfigurator.WPF.View;

/// <summary>
/// Values match the registry flag: 1 means tablet mode.
/// </summary>
public enum InteractionMode
{
    Laptop = 0,
    Tablet = 1,

    // Other names of the same values, as the callers write them.
    Basic = Laptop,
    Normal = Laptop,
    PointerAndKeyboard = Laptop,
    PointedAccess = Tablet,
    Visual = Tablet
}
