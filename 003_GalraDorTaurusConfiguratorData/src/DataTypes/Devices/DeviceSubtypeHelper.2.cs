/*
 * Sorts smart evacuation light subtypes along two independent axes.
 * GetSmartEvacuationLightSubtypeGroup puts each subtype into NotDimmable, Dimmable or Link.
 * GetSmartEvacuationLightSubtypeTypeGroup puts it into StaticSign, EmergencyLight, AdaptiveSign or
 * Link. Any subtype missing from a switch comes back as InvalidSubType. The four Is… predicates
 * rest on the first axis only. The DeviceIdentifier overloads first confirm the device type
 * through DeviceIdentifierHelper, then cast the operational subtype and pass it to the subtype
 * overloads.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

public static class DeviceSubtypeHelper
{
    /// <summary>
    /// The case lists decide membership, not the name prefixes: the two RoundBulkHead motion
    /// detector subtypes are prefixed CGMD yet return NotDimmable, while the same bodies without
    /// the motion detector return Dimmable.
    /// </summary>
    public static DeviceSubtype_SmartEvacuationLight_Group GetSmartEvacuationLightSubtypeGroup(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign:
            // For example, CGMND_AntiPanicFloodLight30W lands here, and the type-group switch
            // below makes it EmergencyLight, so dimmability and kind vary independently.
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight10W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight30W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight50W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase_MotionDetector:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase_MotionDetector:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser:
            {
                return DeviceSubtype_SmartEvacuationLight_Group.NotDimmable;
            }
            // ControlGearModule_Dimmable_Default heads this list, its NotDimmable counterpart
            // heads the first one, and both _Link variants go to Link below.
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_EscapeCorridorLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_AntiPanicLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_HighOutputLevelLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_EscapeCorridorLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_AntiPanicLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_HighOutputLevelLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_InstallableConversionLED:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallSurfaceExitBox:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallRecessedExitBox:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox22M:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox34M:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65ExternalBulkhead:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65FresnelDiffuserBulkhead:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_PCSingleDoubleSideLegends:
            {
                return DeviceSubtype_SmartEvacuationLight_Group.Dimmable;
            }
            // Unknown is grouped with the two Link subtypes here, so it counts as neither dimmable
            // nor not dimmable; the type-group switch below does not list Unknown, so it gets
            // InvalidSubType there.
            case DeviceSubtype_SmartEvacuationLight_Synchronized.Unknown:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link:
            {
                return DeviceSubtype_SmartEvacuationLight_Group.Link;
            }
            // Any other value ends here, including a number cast into the enum that names no
            // member.
            default:
            {
                return DeviceSubtype_SmartEvacuationLight_Group.InvalidSubType;
            }
        }
    }

    /// <summary>
    /// Classifies the same subtypes by kind of fitting; static signs and emergency lights each mix
    /// the dimming groups, e.g. CGMD_WallSurfaceExitBox (Dimmable) and
    /// CGMND_CinemaTypeExit_AlluminiumBody (NotDimmable) both return StaticSign.
    /// </summary>
    public static DeviceSubtype_SmartEvacuationLight_TypeGroup GetSmartEvacuationLightSubtypeTypeGroup(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
    {
        switch (subtype)
        {
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallSurfaceExitBox:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallRecessedExitBox:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox22M:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox34M:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_PCSingleDoubleSideLegends:
            {
                return DeviceSubtype_SmartEvacuationLight_TypeGroup.StaticSign;
            }
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_EscapeCorridorLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_AntiPanicLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_HighOutputLevelLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_EscapeCorridorLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_AntiPanicLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_HighOutputLevelLens:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_InstallableConversionLED:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight10W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight30W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight50W:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase_MotionDetector:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase_MotionDetector:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65ExternalBulkhead:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65FresnelDiffuserBulkhead:
            {
                return DeviceSubtype_SmartEvacuationLight_TypeGroup.EmergencyLight;
            }
            // AdaptiveSign is the only subtype in this type group; on the dimming axis it counts
            // as Dimmable.
            case DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign:
            {
                return DeviceSubtype_SmartEvacuationLight_TypeGroup.AdaptiveSign;
            }
            // Unlike the dimming axis, this Link group holds just these two subtypes.
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link:
            case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link:
            {
                return DeviceSubtype_SmartEvacuationLight_TypeGroup.Link;
            }
            default:
            {
                return DeviceSubtype_SmartEvacuationLight_TypeGroup.InvalidSubType;
            }
        }
    }

    /// <summary>
    /// True only for the NotDimmable group; Link, Unknown and unlisted values give false here and
    /// from IsSmartEvacuationLight_Dimmable alike, so the two predicates are not complements.
    /// </summary>
    public static bool IsSmartEvacuationLight_NotDimmable(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
    {
        return GetSmartEvacuationLightSubtypeGroup(subtype) == DeviceSubtype_SmartEvacuationLight_Group.NotDimmable;
    }

    /// <summary>
    /// Extension on DeviceIdentifier that returns false at once for any other device type; the type
    /// check runs before the cast so that an operational subtype belonging to another device type
    /// is never read as a smart evacuation light subtype.
    /// </summary>
    public static bool IsSmartEvacuationLight_NotDimmable(this DeviceIdentifier identifier)
    {
        if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized) { return false; }
        // The cast has no range check; a value outside the enum reaches the default case, becomes
        // InvalidSubType and yields false.
        DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

        return IsSmartEvacuationLight_NotDimmable(subtype);
    }

    /// <summary>
    /// True only for the Dimmable group, which includes AdaptiveSign.
    /// </summary>
    public static bool IsSmartEvacuationLight_Dimmable(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
    {
        return GetSmartEvacuationLightSubtypeGroup(subtype) == DeviceSubtype_SmartEvacuationLight_Group.Dimmable;
    }

    /// <summary>
    /// Follows the same check-then-cast path as the NotDimmable overload; a device of any other
    /// type gives false, not an error.
    /// </summary>
    public static bool IsSmartEvacuationLight_Dimmable(this DeviceIdentifier identifier)
    {
        if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized) { return false; }
        DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

        return IsSmartEvacuationLight_Dimmable(subtype);
    }
}
