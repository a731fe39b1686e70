/*
 * Combines two link-quality readings into one, treating Unknown as missing and otherwise keeping
 * the higher of the two by underlying numeric value.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public static class LinkQualityHelper
    {
        public static LinkQuality GetMaxAvailableValue(LinkQuality value1, LinkQuality value2)
        {
            // If both inputs are Unknown, value2 is returned, so the result stays Unknown.
            if (value1 == LinkQuality.Unknown)
            {
                return value2;
            }
            else if (value2 == LinkQuality.Unknown)
            {
                return value1;
            }
            else
            {
                byte res = Math.Max((byte)value1, (byte)value2);
                return (LinkQuality)res;
            }
        }

    }
}
