/*
 * Resizes the images inside a Syncfusion toolbar's buttons to suit the interaction mode.
 */
using System.Windows.Controls;
using Syncfusion.Windows.Tools.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    internal static class BottomBarHelper {
        /// <summary>
        /// Laptop mode uses 32-pixel icons, tablet mode 48.
        /// </summary>
        internal static void SetIconSize(ToolBarAdv toolBar, InteractionMode interactionMode) {
            double imageSize;

            // Any mode other than Laptop gets 48.
            if (interactionMode == InteractionMode.Laptop)
                imageSize = 32;
            else
                imageSize = 48;

            // Every toolbar item must be a FrameworkElement for this cast. Only Buttons whose
            // Content is an Image are resized; other items are skipped.
            foreach (System.Windows.FrameworkElement element in toolBar.Items)
            {
                if (element is Button item
                 && item.Content is Image image)
                {
                    image.Width = imageSize;
                    image.Height = imageSize;
                }
            }
        }
    }
}
