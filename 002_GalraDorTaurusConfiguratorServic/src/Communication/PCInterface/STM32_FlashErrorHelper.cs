/*
 * Lists the names of every flag set in a flash error value.
 */
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public static class STM32_FlashErrorHelper
    {
        public static string[] GetErrorStrings(this STM32_FlashError error)
        {
            var errorStrings = new List<string>();

            // Enum.HasFlag returns true for any member whose value is zero, so such a member would
            // appear in every result.
            foreach (STM32_FlashError flag in error.GetType().GetEnumValues())
            {
                if (error.HasFlag(flag))
                    errorStrings.Add(flag.ToString());
            }

            return errorStrings.ToArray();
        }
    }
}
