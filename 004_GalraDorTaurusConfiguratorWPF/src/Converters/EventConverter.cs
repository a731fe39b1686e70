/*
 * Colours an event row. Convert checks that the value is an Event, works out from the parameter or
 * the binding target type whether a Color or a brush is wanted, and picks one of four light
 * brushes built and frozen once per converter instance. Unlike the converters derived from
 * BaseColorConverter, it uses its own lighter colours and returns the shared frozen brushes
 * directly instead of cloning them.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

class EventConverter : IValueConverter
{
    private readonly SolidColorBrush _whiteBrush;
    private readonly SolidColorBrush _redBrush;
    private readonly SolidColorBrush _yellowBrush;
    private readonly SolidColorBrush _greenBrush;

    public EventConverter()
    {
        _whiteBrush = new(Colors.White);
        _redBrush = new(Colors.LightCoral);
        _yellowBrush = new(Colors.LightGoldenrodYellow);
        _greenBrush = new(Colors.LightGreen);

        // These frozen brushes are handed out as they are, so a consumer that tries to modify one
        // gets an exception.
        _whiteBrush.Freeze();
        _redBrush.Freeze();
        _yellowBrush.Freeze();
        _greenBrush.Freeze();
    }

    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if(value is not Event eventData)
        {
            throw new ArgumentException("'value' is not a valid Event");
        }
        ConverterOutputType outputType = ConverterOutputType.Color;
        // With no parameter, a Brush or SolidColorBrush target gets the brush and any other target
        // gets the Color. A parameter must be Color, FillBrush or StrokeBrush and overrides the
        // target type; both brush kinds return the same brush.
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
                throw new ArgumentException("'parameter' is not a valid ConverterOutputType");
            }
            if (converterOutputType != ConverterOutputType.Color &&
                converterOutputType != ConverterOutputType.FillBrush &&
                converterOutputType != ConverterOutputType.StrokeBrush)
            {
                throw new ArgumentOutOfRangeException("'parameter' allows only ConverterOutputType.Color, FillBrush and StrokeBrush values");
            }
            outputType = converterOutputType;
        }
        SolidColorBrush solidColorBrush = _ConvertToSolidColorBrush(eventData);
        if (outputType == ConverterOutputType.Color)
        {
            return solidColorBrush.Color;
        }
        else
        {
            return solidColorBrush;
        }
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    private SolidColorBrush _ConvertToSolidColorBrush(Event eventData)
    {
        // Order matters: Restored is tested first, so a restored alarm is green, and an event type
        // that counts as both alarm and fault shows red.
        if(eventData.Restored)          return _greenBrush;
        else if(eventData.EventType.IsAlarm())  return _redBrush;
        else if (eventData.EventType.IsFault())   return _yellowBrush;
        else return _whiteBrush;
    }
}
