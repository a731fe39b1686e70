/*
 * Reactions to external jamming as int codes 0 to 2; the Mark2 value follows the two Mark1 values.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum ExternalJammingAction : int
    {
        //VegaMark1
        DisplayOnly
            = 0,
        GenerateFaultOnSource 
            = 1,

        //VegaMark2
        VdsComplianceMode 
            = 2
    }
}
