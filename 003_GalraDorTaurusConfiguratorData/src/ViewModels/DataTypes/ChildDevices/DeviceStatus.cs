/*
 * Child device status word and battery status flags, both read by masking bits.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
    // Source: TelvanorLinkageServices\Xpander_Core_Sys\include\XPANDER_Core_Sys_Getters.h
    // Source: TelvanorLinkageServices\Xpander_Core_Sys\include\Core_Sys_Common_ChildDevice_Getters.h

    // Taurus: Table 14.8 - Child Device Status
    [Flags]
    public enum ChildDeviceStatus : ushort // full device status (uint32) should be extracted from statuses of slots 0 through 2
    {
        // Order-dependent
        Normal              = (        0),
        Alarm               = (1 <<  0),
        Tamper              = (1 <<  1),
        Fault               = (1 <<  2),
        OutputActivated     = (1 <<  3),
        /// <summary>
        /// _Reserved holds bit 4 unused, so the defined flags occupy bits 0–3 and 5–11.
        /// </summary>
        _Reserved           = (1 <<  4),
        Warning             = (1 <<  5),

        LinkFault           = (1 <<  6),
        MaxAttempts         = (1 <<  7),
        Offline             = (1 <<  8),
        PowerOn             = (1 <<  9),
        ResetPending        = (1 << 10),
        SubstitutionAttempt = (1 << 11),

        /// <summary>
        /// Unknown sets all sixteen bits, so HasFlag succeeds for every member on it. Check for
        /// Unknown before testing single flags.
        /// </summary>
        Unknown             = 0xFFFF,
    }

    // Taurus: Table 14.9 - Device battery status
    [Flags]
    public enum ChildDeviceBatteryStatusFlags : byte
    {
        // Order-dependent
        Normal          = (        0),
        /// <summary>
        /// Each battery has a low bit and a fault bit: A in bits 0–1 and B in bits 2–3. So 0x06 is
        /// BatteryAFault with BatteryBLow.
        /// </summary>
        BatteryALow     = (1 <<  0),
        BatteryAFault   = (1 <<  1),
        BatteryBLow     = (1 <<  2),
        BatteryBFault   = (1 <<  3),
    }
}
