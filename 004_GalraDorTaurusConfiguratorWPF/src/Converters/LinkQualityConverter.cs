/*
 * Renders a LinkQuality as a brush, a Color or short text. The form comes from the converter
 * parameter or, when there is none, from the binding's target type. Colours come from the brushes
 * of BaseColorConverter, and UseAlternativeColors swaps the green shades for blue on the two best
 * grades. Text is a digit from 4 for Excellent down to 1 for Worst, or a question mark for
 * Unknown.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Media;
    using Data.ViewModels.DataTypes;

    internal class LinkQualityConverter : BaseColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value is not LinkQuality linkQuality) throw new ArgumentException("'value' is not a valid LinkQuality");

            ConverterOutputType converterOutputType = _GetOutputType(targetType, parameter);
            if (converterOutputType == ConverterOutputType.Text)
            {
                return _ConvertToString(linkQuality);
            }

            SolidColorBrush brush = _ConvertToSolidColorBrush(linkQuality);

            // Color yields only the brush's Color, while StrokeBrush returns the brush itself.
            return converterOutputType == ConverterOutputType.Color ? brush.Color : brush;
        }

        private ConverterOutputType _GetOutputType(Type targetType, object parameter)
        {
            // Color is the fallback when there is no parameter and the target type is none of
            // Brush, SolidColorBrush, Color or string, such as object.
            ConverterOutputType converterOutputType = ConverterOutputType.Color;
            if (parameter == null)
            {
                if (targetType == typeof(Brush) || targetType == typeof(SolidColorBrush))
                {
                    converterOutputType = ConverterOutputType.StrokeBrush;
                }
                else if (targetType == typeof(Color))
                {
                    converterOutputType = ConverterOutputType.Color;
                }
                else if (targetType == typeof(string))
                {
                    converterOutputType = ConverterOutputType.Text;
                }
            }
            else
            {
                // A given parameter overrides the target type entirely. It must be a boxed
                // ConverterOutputType, so a plain string supplied from markup throws.
                if (parameter is not ConverterOutputType outputType)
                    throw new ArgumentException(
                        "'parameter' is not a valid ConverterOutputType");

                // Any ConverterOutputType member other than these three is rejected.
                if (outputType != ConverterOutputType.Color &&
                    outputType != ConverterOutputType.StrokeBrush &&
                    outputType != ConverterOutputType.Text)
                {
                    throw new ArgumentOutOfRangeException(
                        "'parameter' allows only ConverterOutputType.Color, StrokeBrush and Text values");
                }

                converterOutputType = outputType;
            }

            return converterOutputType;
        }

        private SolidColorBrush _ConvertToSolidColorBrush(LinkQuality linkQuality)
        {
            SolidColorBrush brush = linkQuality switch
            {
                LinkQuality.Worst => _redBrush,
                LinkQuality.Low => _yellowBrush,
                LinkQuality.Good => UseAlternativeColors ? _lightBlueBrush : _lightGreenBrush,
                LinkQuality.Excellent => UseAlternativeColors ? _blueBrush : _greenBrush,
                LinkQuality.Unknown => _greyBrush,
                _ => _transparentBrush
            };

            // A clone is returned so the caller can change it without altering the brush held by
            // the base class.
            return brush.Clone();
        }

        private string _ConvertToString(LinkQuality linkQuality)
        {
            // Values outside the five named grades yield an empty string, in step with the
            // transparent brush above.
            string text = linkQuality switch
            {
                LinkQuality.Excellent => "4",
                LinkQuality.Good => "3",
                LinkQuality.Low => "2",
                LinkQuality.Worst => "1",
                LinkQuality.Unknown => "?",
                _ => string.Empty
            };

            return text;
        }
    }
}
