/*
 * Pairs a bitmap image with a text description in one settable object.
 */
using System.Windows.Media.Imaging;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public class ImageDescriptionTuple
{
    public BitmapImage Image { get; set; }

    public string Description { get; set; }
}
