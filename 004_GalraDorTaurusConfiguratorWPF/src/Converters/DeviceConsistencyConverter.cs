/*
 * Colours a device by its DeviceConsistency and returns either a Color or a SolidColorBrush. The
 * choice depends on the binding target type or on an explicit ConverterOutputType parameter.
 * Convert first resolves the output type, then picks a palette brush from the base class; the
 * output type also decides the colour for states that have no serial number. The chosen brush is
 * cloned, so each call gets its own unfrozen brush.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
using System.Globalization;
using System.Windows.Media;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal class DeviceConsistencyConverter : BaseColorConverter
{
    public override object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if(value is not DeviceConsistency consistency)
        {
            throw new ArgumentException(Catalog.GetString("'{0}' is not a valid DeviceConsistency", nameof(value)));
        }
        ConverterOutputType outputType = _GetOutputType(targetType, parameter);
        SolidColorBrush solidColorBrush = _ConvertToSolidColorBrush(consistency, outputType);
        // StrokeBrush and FillBrush both return the brush itself; they differ only in the colour
        // picked for the states without a serial number.
        if (outputType == ConverterOutputType.Color)
        {
            return solidColorBrush.Color;
        }
        else
        {
            return solidColorBrush;
        }
    }

    /// <summary>
    /// With no parameter, a Brush or SolidColorBrush target means FillBrush, and any other target
    /// type, Color included, means Color. A parameter overrides the target type and must be Color,
    /// FillBrush or StrokeBrush.
    /// </summary>
    private ConverterOutputType _GetOutputType(Type targetType, object parameter)
    {
        ConverterOutputType outputType = ConverterOutputType.Color;
        if (parameter == null)
        {
            if (targetType == typeof(Brush) || targetType == typeof(SolidColorBrush))
            {
                outputType = ConverterOutputType.FillBrush;
            }
            else if (targetType == typeof(Color))
            {
                outputType = ConverterOutputType.Color;
            }
        }
        else
        {
            if(parameter is not ConverterOutputType converterOutputType)
            {
                throw new ArgumentException(Catalog.GetString("'{0}' is not a valid ConverterOutputType", nameof(parameter)));
            }
            if (converterOutputType != ConverterOutputType.Color &&
                converterOutputType != ConverterOutputType.FillBrush &&
                converterOutputType != ConverterOutputType.StrokeBrush)
            {
                throw new ArgumentOutOfRangeException(Catalog.GetString("'{0}' allows only ConverterOutputType.Color, FillBrush and StrokeBrush values", nameof(parameter)));
            }
            outputType = converterOutputType;
        }
        return outputType;
    }

    private SolidColorBrush _ConvertToSolidColorBrush(
        DeviceConsistency consistency,
        ConverterOutputType outputType)
    {
        // Each '…WithoutSN' state is white when filling and takes its state colour otherwise. For
        // example, ToBeLinkedWithoutSN gives a white fill and a red stroke or Color, while
        // ToBeLinkedWithSN is red in every case. Unlisted values give transparent.
        SolidColorBrush solidColorBrush = consistency switch
        {
            DeviceConsistency.ToBeAssociatedWithoutSN => outputType == ConverterOutputType.FillBrush ? _whiteBrush : _greyBrush,
            DeviceConsistency.ToBeAssociatedWithSN => _greyBrush,
            DeviceConsistency.ToBeDiscoveredWithoutSN or DeviceConsistency.ToBeLinkedWithoutSN => outputType == ConverterOutputType.FillBrush ? _whiteBrush : _redBrush,
            DeviceConsistency.ToBeDiscoveredWithSN or DeviceConsistency.ToBeLinkedWithSN => _redBrush,
            DeviceConsistency.Consistent => UseAlternativeColors ? _blueBrush : _greenBrush,
            DeviceConsistency.ToBeUpdatedWithoutSN => outputType == ConverterOutputType.FillBrush ? _whiteBrush : _yellowBrush,
            DeviceConsistency.ToBeUpdatedWithSN => _yellowBrush,
            DeviceConsistency.ToBeRedundancyAligned => _violetBrush,
            _ => _transparentBrush,
        };
        // Clone yields an unfrozen copy, so a consumer may modify or animate the returned brush
        // without touching the shared frozen one.
        return solidColorBrush.Clone();
    }
}
