/*
 * Turns a packed ushort into a labelled command parameter. The high byte selects a
 * ChildRadioMessage command type and the low byte is the parameter. The parameter is shown as its
 * number, a dash and, when that command's label table has an entry at that index, the localized
 * label. Label tables are static arrays filled once through Catalog.GetString, so they keep the
 * language active at class initialization. Several tables are empty, so their parameters show only
 * the number.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using static GettextHelper;
    using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

    public class ParameterToStringConverter : IValueConverter
    {
        /// <summary>
        /// Each array index is the parameter value it labels, so parameter 3 under RESET reads "3-
        /// FIRE AND FAULT" before translation.
        /// </summary>
        private static string[] RESET = { Catalog.GetString("GENERAL RESET"), Catalog.GetString("FIRE"), Catalog.GetString("FAULT"), Catalog.GetString("FIRE AND FAULT"), Catalog.GetString("OUTPUT") };

        private static string[] OUTPUT = { Catalog.GetString("TONE: DEACTIVATED"), Catalog.GetString("TONE: PRIMARY"), Catalog.GetString("TONE: SECONDARY") };

        private static string[] SYNCHRONIZATION = { };

        private static string[] LINKED = { };

        private static string[] SET_DAILY_MODE = { };

        private static string[] SET_LED = { Catalog.GetString("OFF"), Catalog.GetString("GREEN"), Catalog.GetString("RED"), Catalog.GetString("AMBER") };

        private static string[] TEST = { Catalog.GetString("SWITCH OFF TEST MODE"), Catalog.GetString("SWITCH ON TEST MODE") };

        private static string[] GOTOSLEEP = { };

        private static string[] SET_WUL = { };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string paramStr = null;
            int paramQty = 0;
            string[] paramName = null;

            // Any value not boxed as a ushort, int or null included, returns null.
            if (value is ushort)
            {
                // For example 0x0502 splits into command type 5 and parameter 2.
                var commandType = (ChildRadioMessage.CommandType)(byte)((ushort)value >> 8);
                byte param= (byte)((ushort)value & (ushort)0xFF);

                // A command type with no case leaves paramName null and paramQty zero. The index
                // check below then takes the number-only branch and never reads the array.
                switch (commandType)
                {
                    case ChildRadioMessage.CommandType.RESET:
                        paramQty = RESET.Length;
                        paramName = RESET;
                        break;
                    case ChildRadioMessage.CommandType.OUTPUT:
                        paramQty = OUTPUT.Length;
                        paramName = OUTPUT;
                        break;
                    case ChildRadioMessage.CommandType.SYNCHRONIZATION:
                        paramQty = SYNCHRONIZATION.Length;
                        paramName = SYNCHRONIZATION;
                        break;
                    case ChildRadioMessage.CommandType.LINKEND:
                        paramQty = LINKED.Length;
                        paramName = LINKED;
                        break;
                    case ChildRadioMessage.CommandType.SET_DAILY_MODE:
                        paramQty = SET_DAILY_MODE.Length;
                        paramName = SET_DAILY_MODE;
                        break;
                    case ChildRadioMessage.CommandType.SET_LED:
                        paramQty = SET_LED.Length;
                        paramName = SET_LED;
                        break;
                    case ChildRadioMessage.CommandType.TEST:
                        paramQty = TEST.Length;
                        paramName = TEST;
                        break;
                    case ChildRadioMessage.CommandType.GOTOSLEEP:
                        paramQty = GOTOSLEEP.Length;
                        paramName = GOTOSLEEP;
                        break;
                    case ChildRadioMessage.CommandType.SET_WUL:
                        paramQty = SET_WUL.Length;
                        paramName = SET_WUL;
                        break;
                }

                // A parameter at or past the table length prints with nothing after the dash, so 4
                // under TEST, which has two entries, gives "4- ".
                if (System.Convert.ToInt32(param) < paramQty)
                    paramStr = param + "- " + paramName[System.Convert.ToInt32(param)];
                else
                    paramStr = param + "- ";
            }

            return paramStr;
        }

        /// <summary>
        /// Implemented explicitly, so ConvertBack is reachable only through the IValueConverter
        /// interface.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
