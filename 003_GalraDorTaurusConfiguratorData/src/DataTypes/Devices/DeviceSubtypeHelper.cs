/*
 * Sorts the synchronized smart evacuation light subtypes into two separate classifications: a
 * dimming group (NotDimmable, Dimmable, Link) and a type group (StaticSign, EmergencyLight,
 * AdaptiveSign, Link). Both are plain switches over
 * DeviceSubtype_SmartEvacuationLight_Synchronized, so a subtype's place comes from the case list
 * it sits in, not from its name prefix. The boolean checks use only the dimming group. Their
 * DeviceIdentifier overloads first confirm through DeviceIdentifierHelper that the device type is
 * SmartEvacuationLight_Synchronized, and only then read the operational subtype. A subtype missing
 * from a switch falls to InvalidSubType, so a new enum member has to be added to both switches.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public static class DeviceSubtypeHelper
    {
        #region Smart Evacuation Light Sub-Types

        /// <summary>
        /// Returns the dimming group of a subtype. The three case lists do not overlap, so each
        /// listed subtype gets exactly one group. The boolean helpers below compare against this
        /// result, so moving a subtype here also changes what IsSmartEvacuationLight_NotDimmable
        /// and IsSmartEvacuationLight_Dimmable report.
        /// </summary>
        public static DeviceSubtype_SmartEvacuationLight_Group GetSmartEvacuationLightSubtypeGroup(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
        {
            switch (subtype)
            {
                #region NotDimmable

                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight10W:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight30W:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight50W:

                // These two motion-detector variants carry the CGMD prefix yet are returned as
                // NotDimmable, while the round bulkhead variants without a motion detector,
                // further down, return Dimmable.
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase_MotionDetector:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase_MotionDetector:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser:
                    return DeviceSubtype_SmartEvacuationLight_Group.NotDimmable;

                #endregion NotDimmable

                #region Dimmable

                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default:

                // AdaptiveSign is in the Dimmable group here and has its own AdaptiveSign group in
                // the type classification.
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
                    return DeviceSubtype_SmartEvacuationLight_Group.Dimmable;

                #endregion Dimmable

                #region Link

                // Unknown is grouped with the two Link control gear modules, so it reports Link
                // rather than InvalidSubType, and both boolean checks return false for it.
                case DeviceSubtype_SmartEvacuationLight_Synchronized.Unknown:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link:
                    return DeviceSubtype_SmartEvacuationLight_Group.Link;

                #endregion Link

                // Any value not listed above, including an integer cast to the enum that matches
                // no member, returns InvalidSubType.
                default:
                    return DeviceSubtype_SmartEvacuationLight_Group.InvalidSubType;
            }
        }

        /// <summary>
        /// Returns the functional type group, which cuts across the dimming groups: StaticSign and
        /// EmergencyLight each take subtypes from both the NotDimmable and the Dimmable group.
        /// Unlike in the dimming classification, Unknown has no case here and so returns
        /// InvalidSubType.
        /// </summary>
        public static DeviceSubtype_SmartEvacuationLight_TypeGroup GetSmartEvacuationLightSubtypeTypeGroup(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
        {
            switch (subtype)
            {
                #region StaticSign

                // The not dimmable default control gear module is classed as a static sign,
                // whereas its dimmable counterpart further down is an emergency light.
                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Default:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallSurfaceExitBox:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_WallRecessedExitBox:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_WhiteAlluminiumBody:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CinemaTypeExit_AlluminiumBody:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox22M:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_CeilingExitBox34M:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_SurfaceMountedCeilingDSExit:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_MultipleMountBladeExitSign:

                // Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_PCSingleDoubleSideLegends:
                    return DeviceSubtype_SmartEvacuationLight_TypeGroup.StaticSign;

                #endregion StaticSign

                #region EmergencyLight

                // Not Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight10W:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight30W:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AntiPanicFloodLight50W:
                // These two stay among the not dimmable emergency lights, matching
                // GetSmartEvacuationLightSubtypeGroup, which returns NotDimmable for them despite
                // the CGMD prefix.
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase_MotionDetector:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase_MotionDetector:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_WhiteDieCastLuminaireWalkways:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_AnthraziteDieCastLuminaireWalkways:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMND_CompactBulkheadPrismaticDiffuser:

                // Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_EscapeCorridorLens:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_AntiPanicLens:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RecessedDownLighter_HighOutputLevelLens:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_EscapeCorridorLens:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_AntiPanicLens:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_SurfaceMountedDownLighter_HighOutputLevelLens:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_InstallableConversionLED:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Default:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_WhiteBase:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_RoundBulkHead_SilverBase:
                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65ExternalBulkhead:

                case DeviceSubtype_SmartEvacuationLight_Synchronized.CGMD_IP65FresnelDiffuserBulkhead:
                    return DeviceSubtype_SmartEvacuationLight_TypeGroup.EmergencyLight;

                #endregion EmergencyLight

                #region AdaptiveSign

                // Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign:
                    return DeviceSubtype_SmartEvacuationLight_TypeGroup.AdaptiveSign;

                #endregion AdaptiveSign

                #region Link

                // Not Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_NotDimmable_Link:

                //Dimmable
                case DeviceSubtype_SmartEvacuationLight_Synchronized.ControlGearModule_Dimmable_Link:
                    // Both Link control gear modules share this group whatever their dimming.
                    return DeviceSubtype_SmartEvacuationLight_TypeGroup.Link;

                #endregion Link

                default:
                    return DeviceSubtype_SmartEvacuationLight_TypeGroup.InvalidSubType;
            }
        }

        /// <summary>
        /// True only when the dimming group is NotDimmable. Link, InvalidSubType and Dimmable
        /// subtypes all give false, so false does not mean the light is dimmable.
        /// </summary>
        public static bool IsSmartEvacuationLight_NotDimmable(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
        {
            var group = GetSmartEvacuationLightSubtypeGroup(subtype);

            return group == DeviceSubtype_SmartEvacuationLight_Group.NotDimmable;
        }

        /// <summary>
        /// The device type check comes first because the operational subtype is read as a number
        /// whose meaning depends on the type. Casting it for another device type would read an
        /// unrelated subtype as a light subtype. Any other type returns false.
        /// </summary>
        public static bool IsSmartEvacuationLight_NotDimmable(DeviceIdentifier identifier)
        {
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized)
                return false;

            var subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
            return IsSmartEvacuationLight_NotDimmable(subtype);
        }

        /// <summary>
        /// Mirrors the NotDimmable check: true only for the Dimmable group, so Link and invalid
        /// subtypes also give false here.
        /// </summary>
        public static bool IsSmartEvacuationLight_Dimmable(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
        {
            var group = GetSmartEvacuationLightSubtypeGroup(subtype);

            return group == DeviceSubtype_SmartEvacuationLight_Group.Dimmable;
        }

        /// <summary>
        /// Uses the same type guard as the NotDimmable overload. A non-light device is reported as
        /// neither dimmable nor not dimmable, so the two checks can both be false.
        /// </summary>
        public static bool IsSmartEvacuationLight_Dimmable(DeviceIdentifier identifier)
        {
            if (DeviceIdentifierHelper.GetDeviceType(identifier) != DeviceType.SmartEvacuationLight_Synchronized)
                return false;

            var subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
            return IsSmartEvacuationLight_Dimmable(subtype);
        }

        #endregion
    }
}
