/*
 * Sets the diagram node size, the spacing values and the drawing layers. Z-indexes rise, so
 * foreground links and nodes draw over background ones, and the preview rectangle draws over all
 * of them.
 */
namespace GalraDor.TaurusConfigurator.WPF.Definitions;

public static class DiagramDefinitions
{
    public const int NODE_WIDTH = 32;
    public const int NODE_HEIGHT = 32;

    public const int ZINDEX_BACKGROUND_LINK = 1;
    public const int ZINDEX_BACKGROUND_NODE = 2;
    public const int ZINDEX_FOREGROUND_LINK = 3;
    public const int ZINDEX_FOREGROUND_NODE = 4;
    public const int ZINDEX_PREVIEW_RECTANGLE = 5;

    public const int LOGICAL_HORIZONTAL_SPACE = 72;
    public const int LOGICAL_VERTICAL_SPACE = 104;
}
