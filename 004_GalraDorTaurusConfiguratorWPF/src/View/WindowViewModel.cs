using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    /// <summary>
    /// The enums which define the machine's orientation.
    /// </summary>
    public enum Orientation { Landscape, Portrait }

    /// <summary>
    /// The enums which define the physical behavior.
    /// </summary>
    public enum InteractionMode { Laptop, Tablet }
}
