/*
 * Uses the bit values 1, 2, 16 and 32. Combinations such as 18 (Fault with Alarm) are valid
 * numbers without a member name.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    // Source: TelvanorLinkageServices\Xpander_Core_Sys\include\XPANDER_Core_Sys_Getters.h
    /* Simplified device status (as per SREQ_W3_01_REQ_028) */
    public enum SimplifiedDeviceStatus : byte
    {
        Unknown = 0,
        Normal = (1 << 0),
        Fault = (1 << 1),
        Alarm = (1 << 4),
        OutputActivated = (1 << 5)
    };
}
