/*
 * Chooses the reaction to external jamming. Used as array indexes, DisplayOnly selects element 0
 * and VdsComplianceMode element 2, so such arrays need three entries.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum ExternalJammingAction : int
    {
        // Do not modify order of items - array indexes are used directly
        DisplayOnly = 0,
        GenerateFaultOnSource = 1,
        VdsComplianceMode = 2,
        // Do not modify order of items - array indexes are used directly
    }
}
