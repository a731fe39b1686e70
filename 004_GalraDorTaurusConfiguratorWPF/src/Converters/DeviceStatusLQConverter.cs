/*
 * Colours a device from its whole view model. It reads the DeviceViewModel's simplified status,
 * maps it to a palette brush from the base class, and returns either that brush's Color or the
 * brush itself. The output type comes from the parameter when one is given, otherwise from the
 * binding's target type.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System;
using System.Globalization;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal class DeviceStatusLQConverter : BaseColorConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or any other type throws, so the binding must supply the whole view model rather
        // than a single property.
        if (value is not DeviceViewModel deviceVM)
            throw new ArgumentException("'value' is not a valid DeviceViewModel");

        var outputType = _GetOutputType(targetType, parameter);
        SolidColorBrush scb = _ConvertToSolidColorBrush(deviceVM.SimplifiedStatus, deviceVM.SimplifiedLinkQuality);
        if (outputType == ConverterOutputType.Color)
            return scb.Color;
        else
            return scb;
    }

    /// <summary>
    /// Follows the same rules as DeviceConsistencyConverter, except that StrokeBrush is rejected:
    /// only Color and FillBrush are accepted as a parameter.
    /// </summary>
    private ConverterOutputType _GetOutputType(Type targetType, object parameter)
    {
        var outputType = ConverterOutputType.Color;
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
            if (parameter is not ConverterOutputType converterOutputType)
                throw new ArgumentException("'parameter' is not a valid ConverterOutputType");
            if (converterOutputType != ConverterOutputType.Color && converterOutputType != ConverterOutputType.FillBrush)
                throw new ArgumentOutOfRangeException("'parameter' allows only ConverterOutputType.Color and FillBrush values");
            outputType = converterOutputType;
        }
        return outputType;
    }

    private SolidColorBrush _ConvertToSolidColorBrush(SimplifiedDeviceStatus status, LinkQuality linkQuality)
    {
        // Several statuses share one colour, so the colour alone can't tell Alarm from LinkFault.
        // Statuses not listed fall through to transparent rather than throwing.
        SolidColorBrush scb = status switch
        {
            SimplifiedDeviceStatus.Alarm or SimplifiedDeviceStatus.LinkFault or SimplifiedDeviceStatus.Failed => _redBrush,
            SimplifiedDeviceStatus.OutputActivated or SimplifiedDeviceStatus.DoorReleased => _yellowBrush,
            SimplifiedDeviceStatus.Ok => UseAlternativeColors ? _blueBrush : _greenBrush,
            SimplifiedDeviceStatus.Unknown => _greyBrush,
            _ => _transparentBrush,
        };
        // Returned as an unfrozen clone, so each call gets a new brush.
        return scb.Clone();
    }
}
