/*
 * Collects the reasons an Evmeria system cannot leave maintenance mode as bit flags and turns them
 * into a localized multi-line message. ToUserString starts with a fixed header and appends one
 * line for each recognized flag, in declaration order.
 */
using System;
using GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

/// <summary>
/// Each reason has its own bit, so several can be combined with |, and Ok is the empty combination.
/// </summary>
[Flags]
public enum SystemValidationResult_Evmeria
{
    Ok = 0, // No flags are set

    NeedDiscovery = 1 << 0,

    NeedProgramming_NetworkDevice = 1 << 1,

    NeedLink_ChildDevice = 1 << 2,

    NeedProgramming_ChildDevice = 1 << 3,

    NeedCommissionTimeout = 1 << 4,

    NeedAPTermination = 1 << 5,

    NoChildDevices = 1 << 6,

    InvalidBaseSoundersSequence = 1 << 7,
}

public static class SystemValidationResultHelper_Evmeria
{
    /// <summary>
    /// NeedCommissionTimeout and NeedAPTermination have no line here, so a value holding only those
    /// gives just the header, the same as Ok. For NeedDiscovery | NoChildDevices the result is the
    /// header, the network setup line, then the child device line, each ended by AppendLine.
    /// </summary>
    public static string ToUserString(this SystemValidationResult_Evmeria result)
    {
        var stringBuilder = new System.Text.StringBuilder();

        string sUnableToLeaveMaintenanceMode = Catalog.GetString("Unable to leave maintenace mode:");
        string sNeedDiscovery = Catalog.GetString("- Network setup required");
        string sNeedProgramming_NetworkDevice = Catalog.GetString("- One or more network device not programmed");
        string sNeedLink_ChildDevice = Catalog.GetString("- One or more child device not linked");
        string sNeedProgramming_ChildDevice = Catalog.GetString("- One or more child device not programmed");
        string sNoChildDevices = Catalog.GetString("- At least one child device is required");
        string sInvalidSequence = Catalog.GetString("- Invalid base sounder - detector sequence");

        stringBuilder.AppendLine(sUnableToLeaveMaintenanceMode);
        if (result.HasFlag(SystemValidationResult_Evmeria.NeedDiscovery)) stringBuilder.AppendLine(sNeedDiscovery);
        if (result.HasFlag(SystemValidationResult_Evmeria.NeedProgramming_NetworkDevice)) stringBuilder.AppendLine(sNeedProgramming_NetworkDevice);
        if (result.HasFlag(SystemValidationResult_Evmeria.NeedLink_ChildDevice)) stringBuilder.AppendLine(sNeedLink_ChildDevice);
        if (result.HasFlag(SystemValidationResult_Evmeria.NeedProgramming_ChildDevice)) stringBuilder.AppendLine(sNeedProgramming_ChildDevice);
        if (result.HasFlag(SystemValidationResult_Evmeria.NoChildDevices)) stringBuilder.AppendLine(sNoChildDevices);
        if (result.HasFlag(SystemValidationResult_Evmeria.InvalidBaseSoundersSequence)) stringBuilder.AppendLine(sInvalidSequence);

        return stringBuilder.ToString();
    }
}
