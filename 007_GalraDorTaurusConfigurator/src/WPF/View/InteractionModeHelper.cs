/*
 * Reads the current screen orientation and tablet mode from the system; AdaptableWindow uses these
 * for its starting values and orientation updates.
 */
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View;

public static class InteractionModeHelper
{
    public static Orientation GetOrientation()
    {
        // A square screen counts as landscape, since equal width and height pass the >= test.
        if (SystemParameters.PrimaryScreenWidth >= SystemParameters.PrimaryScreenHeight)
            return Orientation.Landscape;
        else
            return Orientation.Portrait;
    }

    public static InteractionMode GetInteractionMode()
    {
        // Gets interactionModeValue from Windows registry
        const string REGISTRY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\ImmersiveShell";
        const string REGISTRY_VALUE_NAME = "TabletMode";
        const int REGISTRY_TABLET_MODE_ON = 1;
        // The key is opened read-only. A missing key or value falls back to 0, and only a stored 1
        // gives Tablet.
        var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REGISTRY_PATH, false);
        if (key is not null)
        {
            var interactionModeValue = (int)key.GetValue(REGISTRY_VALUE_NAME, defaultValue: 0);
            key.Close();
            if (interactionModeValue == REGISTRY_TABLET_MODE_ON)
            {
                return InteractionMode.Tablet;
            }
        }

        return InteractionMode.Laptop;
    }
}
