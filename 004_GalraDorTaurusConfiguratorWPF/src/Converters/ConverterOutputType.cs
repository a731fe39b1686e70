/*
 * Selects what a converter produces: a color, a fill or stroke brush, or text.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal enum ConverterOutputType

{
    Color,
    FillBrush,
    StrokeBrush,
    Text
}
