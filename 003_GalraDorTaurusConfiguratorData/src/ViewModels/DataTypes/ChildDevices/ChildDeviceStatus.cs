/*
 * Sixteen-bit child-device status flags: bits 0 to 11 are named, and zero is Normal.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
    [Flags]
    public enum ChildDeviceStatus : ushort
    {
        Normal = 0x0000,
        Alarm = (1 << 0),
        Tamper = (1 << 1),
        Fault = (1 << 2),
        OutputActivated = (1 << 3),
        _Reserved = (1 << 4),
        Warning = (1 << 5),
        LinkFault = (1 << 6),
        MaxAttempts = (1 << 7),
        Offline = (1 << 8),
        PowerOn = (1 << 9),
        ResetPending = (1 << 10),
        SubstitutionAttempt = (1 << 11),
        /// <summary>
        /// Has all sixteen bits set, so HasFlag returns true for every member when the status is
        /// Unknown.
        /// </summary>
        Unknown = 0xFFFF
    }
}
