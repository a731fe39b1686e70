/*
 * Builds the multi-line message shown when maintenance mode cannot be left. It is a header line
 * followed by one line for each problem flag set in the SystemValidationResult_Evmeria value.
 */
using System;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="SystemValidationResult_Evmeria"/>
    /// </summary>
    public static class SystemValidationResultHelper_Evmeria
    {
        /// <summary>
        /// Get a string representation of <see cref="SystemValidationResult_Evmeria"/>
        /// </summary>
        /// <param name="result">The <see cref="SystemValidationResult_Evmeria"/> value</param>
        /// <returns>The <see langword="string"/> representing the argument passed by parameter</returns>
        public static String ToUserString(this SystemValidationResult_Evmeria result)
        {
            var builder = new StringBuilder();
            // All seven texts are translated on every call, including those whose flag is not set.
            var str_00 = "Unable to leave maintenace mode:".Translate();
            var str_01 = "- Network setup required".Translate();
            var str_02 = "- One or more network device not programmed".Translate();
            var str_03 = "- One or more child device not linked".Translate();
            var str_04 = "- One or more child device not programmed".Translate();
            var str_05 = "- At least one child device is required".Translate();
            var str_06 = "- Invalid base sounder - detector sequence".Translate();
            // The header is always written, so a value with no flags set still gives just the
            // header line.
            builder.AppendLine(str_00);
            // Lines follow this fixed order whatever the flags. For example, NeedDiscovery
            // together with NoChildDevices gives the header, the network setup line and the child
            // device line. AppendLine adds Environment.NewLine each time, so the result ends with
            // a line break.
            if (result.HasFlag(SystemValidationResult_Evmeria.NeedDiscovery)) builder.AppendLine(str_01);
            if (result.HasFlag(SystemValidationResult_Evmeria.NeedProgramming_NetworkDevice)) builder.AppendLine(str_02);
            if (result.HasFlag(SystemValidationResult_Evmeria.NeedLink_ChildDevice)) builder.AppendLine(str_03);
            if (result.HasFlag(SystemValidationResult_Evmeria.NeedProgramming_ChildDevice)) builder.AppendLine(str_04);
            if (result.HasFlag(SystemValidationResult_Evmeria.NoChildDevices)) builder.AppendLine(str_05);
            if (result.HasFlag(SystemValidationResult_Evmeria.InvalidBaseSoundersSequence)) builder.AppendLine(str_06);
            return builder.ToString();
        }
    }
}
