/*
 * Maps device identifiers to the pair of WPF control types the configurator shows for each one: a
 * properties editor control and an info control. RegisterCommonDevices is the public entry point,
 * and it runs in three steps. It adds fifteen network device records to the DevicesRegister the
 * caller passes in, then sixty-three child device records, and last it sets one fallback pair for
 * network devices and one for child devices. Each record is a DeviceRecord whose two control types
 * are set in an object initializer before RegisterDeviceRecord receives it.
 * RegisterAdditionalDevices checks its argument and adds nothing, and the class has no fields, so
 * every result lives only in the caller's register.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Devices;
using GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices;
using GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices;
using GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices;
using Syncfusion.Windows.Shared;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF
{
    /// <summary>
    /// The class is static and non-generic, so its methods with a this parameter can be called as
    /// extension methods on DevicesRegister. It has no fields, so nothing carries over between
    /// calls and each call writes only into the register it is given.
    /// </summary>
    public static class DevicesRegisterHelper
    {
        /// <summary>
        /// Adds one DeviceRecord per network device identifier, fifteen in all, each naming an
        /// editor control type and an info control type. Several identifiers share the same pair
        /// but each gets its own record object, so changing the controls of one identifier means
        /// editing only its block. RegisterCommonDevices calls this first, before the child records
        /// and the two fallback pairs.
        /// </summary>
        private static void RegisterCommonNetworkDevices(DevicesRegister register)
        {
            // Debug.Assert only runs in builds that define DEBUG, so release builds do no null
            // check here and callers must supply a register.
            Debug.Assert(register != null);

            // Same pair as the network fallback set in RegisterCommonDevices. The other basic
            // coordinator, NetworkDevice_BasicCoordinator, has its own editor.
            var coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_VegaProximityDetector)
            {
                PropertiesEditorControlType = typeof(UnknownNetworkDevicePropertiesEditorControl),
                InfoControlType = typeof(BasicCoordinatorInfoControl)
            };
            // Both control types are set by the initializer before this call, so no record in this
            // method reaches the register with one of its two types left unset.
            register.RegisterDeviceRecord(coordinatorRecord);

            // Reassigning coordinatorRecord only points the local variable at a new object. The
            // record already passed to the register is a separate object and is not altered, which
            // is why one variable can be reused for every network block.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_ConventionalExpander)
            {
                PropertiesEditorControlType = typeof(ConventionalExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            // ConventionalExpander gets the coordinator status view, not the expander one, and has
            // its own editor. The four expander identifiers that use the default expander pair do
            // not follow it here.
            register.RegisterDeviceRecord(coordinatorRecord);

            // NetworkDevice_Expander, NetworkDevice_EvmeriaExpander, NetworkDevice_EvacuationExpander_Vega and NetworkDevice_EvacuationExpander_Evmeria all use the default
            // expander pair, so a change to that pair has to be made on all four.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_Expander)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // NetworkDevice_VegaTranslator shares the coordinator status view with the bridge records but has
            // its own editor. NetworkDevice_VegaTranslatorMark2 uses the separate Mark2 pair further down.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_VegaTranslator)
            {
                PropertiesEditorControlType = typeof(VegaTranslatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            // DefaultCoordinatorInfoControl is set on five network records: ConventionalExpander,
            // VegaTranslator, EvmeriaTranslator_Lite, EvmeriaTranslator and ZenneNo. Changing how
            // that status view behaves therefore reaches all five.
            register.RegisterDeviceRecord(coordinatorRecord);

            // NetworkDevice_EvmeriaTranslator_Lite, NetworkDevice_EvmeriaTranslator and NetworkDevice_ZenneNo share this pair.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvmeriaTranslator_Lite)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // This block matches the EvmeriaTranslator_Lite block in everything but the
            // identifier. They are separate objects, so editing one leaves the other as it was.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvmeriaTranslator)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // Both evacuation hubs show the same status view but use separate Vega and Evmeria
            // editors.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvacuationHub_Vega)
            {
                PropertiesEditorControlType = typeof(VegaEvacuationHubPropertiesEditorControl),
                InfoControlType = typeof(EvacuationHubInfoControl)
            };

            register.RegisterDeviceRecord(coordinatorRecord);

            // This block differs from the Vega hub block only in its editor type.
            // EvacuationHubInfoControl appears on these two records and on no other record here.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria)
            {
                PropertiesEditorControlType = typeof(EvmeriaEvacuationHubPropertiesEditorControl),
                InfoControlType = typeof(EvacuationHubInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // This block repeats the default expander pair. Of the identifiers with Expander in
            // their name, only ConventionalExpander, ExpanderMark2 and the two hubs take other
            // controls.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvmeriaExpander)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // This is the fourth and last record with the default expander pair. A new expander
            // identifier needs a block of its own to get these controls.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // ZenneNo sits after the expanders but takes the bridge MCU coordinator editor with
            // the default coordinator status view. That is the same pair the two Evmeria
            // translators carry.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_ZenneNo)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // BasicCoordinator shares BasicCoordinatorInfoControl with VegaProximityDetector.
            // Unlike that record, it gets BasicCoordinatorPropertiesEditorControl instead of the
            // unknown network device editor.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_BasicCoordinator)
            {
                PropertiesEditorControlType = typeof(BasicCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(BasicCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // NetworkDevice_VegaTranslatorMark2 and NetworkDevice_ExpanderMark2 are the only network records with Mark2 controls.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2)
            {
                PropertiesEditorControlType = typeof(VegaTranslatorMark2PropertiesEditorControl),
                InfoControlType = typeof(VegaTranslatorMark2InfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // This is the last network record. Any block added after it is still registered before
            // every child record, because RegisterCommonDevices calls this method first.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.NetworkDevice_ExpanderMark2)
            {
                PropertiesEditorControlType = typeof(ExpanderMark2PropertiesEditorControl),
                InfoControlType = typeof(ExpanderMark2InfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);
        }

        /// <summary>
        /// Adds one DeviceRecord per child device identifier, sixty-three in all: fire detectors,
        /// call points, input and input-output modules, sounders and beacons, output modules,
        /// audio-visual detectors and smart evacuation lights. All thirty smart evacuation light
        /// records use the smart evacuation light pair, and twenty-eight of the other thirty-three
        /// use DefaultChildDevicePropertiesEditorControl. The info control is what varies most, and
        /// it is chosen from the generic child, fire detector, call point, input module, output
        /// module, door holder and smart evacuation light views. RegisterCommonDevices runs this
        /// after the network records and before the fallback pairs.
        /// </summary>
        private static void RegisterCommonChildDevices(DevicesRegister register)
        {
            // This is the same debug-only null check as in the network method, and release builds
            // skip it too.
            Debug.Assert(register != null);

            // This record carries the same pair that RegisterCommonDevices later sets for child
            // devices. It is registered explicitly, so it keeps these controls even if that later
            // line changes.
            var fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_MultiCriteriaWithCO)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            // Only this detector and FireDetector_MultiCriteria use the dedicated optical
            // editor.
            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_Optical)
            {
                PropertiesEditorControlType = typeof(OpticalDetectorPropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_MultiCriteria)
            {
                PropertiesEditorControlType = typeof(OpticalDetectorPropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            // FireDetector_MultiCriteria repeats the Optical block exactly, status view included,
            // so the two stay in step only if both blocks are edited together.
            register.RegisterDeviceRecord(fireDetectorRecord);

            // The four thermal detector records (Link, RoR, Static and HT) pair the generic child
            // editor with DefaultFireDetectorInfoControl. Only their status view differs from the
            // generic child pair.
            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_Thermal_Link)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_Thermal_RoR)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_Thermal_Static)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.FireDetector_Thermal_HT)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            // AncillaryInputDevice_WaterLeakageDetector uses the generic status view, while the Vega and RC call points
            // below use DefaultCallPointInfoControl.
            var callPointRecord = new DeviceRecord(DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            // Both CallPoint identifiers pair the generic editor with DefaultCallPointInfoControl.
            // KeySwitch and HushButton further down reuse that status view, so four records share
            // it.
            callPointRecord = new DeviceRecord(DeviceIdentifier.CallPoint_Default)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            callPointRecord = new DeviceRecord(DeviceIdentifier.CallPoint_Weatherproof)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            // InputModule_Default is the only record given DefaultInputModuleInfoControl. Other
            // input modules here use the call point status view instead.
            var generalFireInputModuleRecord = new DeviceRecord(DeviceIdentifier.InputModule_Default)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultInputModuleInfoControl)
            };

            register.RegisterDeviceRecord(generalFireInputModuleRecord);

            // Hush buttons are registered through the call point variable and share the call point
            // status view. Only InputModule_HushButton gets its own editor.
            callPointRecord = new DeviceRecord(DeviceIdentifier.InputModule_KeySwitch)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            callPointRecord = new DeviceRecord(DeviceIdentifier.InputModule_HushButton)
            {
                PropertiesEditorControlType = typeof(HushButtonPropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            // HushButtonPropertiesEditorControl is set on this record and on no other record in
            // this file.
            register.RegisterDeviceRecord(callPointRecord);

            // The five WallSounderModule identifiers, Synchronized_Beacon and the three
            // BaseSounder identifiers all carry the generic child pair. Only the identifier passed
            // to the constructor decides what each block registers, and the local variable names
            // play no part in it.
            var sounderControlModuleRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Link)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(sounderControlModuleRecord);

            var deltaSounderModuleRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(deltaSounderModuleRecord);

            var deltaBeaconRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(deltaBeaconRecord);

            var echoModuleRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(echoModuleRecord);

            var echoBeaconRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(echoBeaconRecord);

            // This record is passed inline without a local variable. The register receives the
            // same kind of record as from the variable-based blocks around it.
            register.RegisterDeviceRecord(new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_Beacon)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            });

            var eolCounterModuleRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_BaseSounder)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(eolCounterModuleRecord);

            // The Red and White BaseSounderBeacon identifiers get identical controls. The colour
            // in the identifier makes no difference to what the configurator shows for them here.
            var rcSounderRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(rcSounderRecord);

            var mcpDetectorModuleRecord = new DeviceRecord(DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(mcpDetectorModuleRecord);

            // InputOutputModule_Default uses the generic pair, while OutputModule_DoorHolder below has dedicated
            // door holder controls.
            var doorModuleRecord = new DeviceRecord(DeviceIdentifier.InputOutputModule_Default)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(doorModuleRecord);

            // This is the only output module with its own editor and status view.
            // OutputModule_RemoteIndicator uses the generic pair.
            var outputModuleRecord = new DeviceRecord(DeviceIdentifier.OutputModule_Out24V)
            {
                PropertiesEditorControlType = typeof(OutputModulePropertiesEditorControl),
                InfoControlType = typeof(DefaultOutputModuleInfoControl)
            };

            register.RegisterDeviceRecord(outputModuleRecord);

            // RemoteIndicator repeats the generic child pair. Only Out24V and DoorHolder among the
            // output modules take controls of their own.
            var conventionalModuleRecord = new DeviceRecord(DeviceIdentifier.OutputModule_RemoteIndicator)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(conventionalModuleRecord);

            // This is the only record that uses the door holder editor and status view. Removing
            // it leaves DoorHolderPropertiesEditorControl and DoorHolderInfoControl unused by this
            // file.
            var doorModuleRecord2 = new DeviceRecord(DeviceIdentifier.OutputModule_DoorHolder)
            {
                PropertiesEditorControlType = typeof(DoorHolderPropertiesEditorControl),
                InfoControlType = typeof(DoorHolderInfoControl)
            };
            register.RegisterDeviceRecord(doorModuleRecord2);

            // All seven FireDetector_AudioVisual identifiers take the generic child pair, not
            // DefaultFireDetectorInfoControl as the plain detectors do. They show the generic
            // status view even though they are fire detectors.
            var cau54Record = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_Optical)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(cau54Record);

            var firemansSwitchRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_Thermal_Link)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(firemansSwitchRecord);

            var controlLOPRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_MultiCriteria)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(controlLOPRecord);

            #region Evacuation Lights

            // This block sits inside the Evacuation Lights region but registers
            // FireDetector_AudioVisual_MultiCriteriaWithCO with the generic child pair. #region
            // only groups lines for editor folding and changes nothing the compiler builds.
            var evacuationLightRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_MultiCriteriaWithCO)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // From here to the end of the region, all thirty smart evacuation light identifiers
            // get DefaultSmartEvacuationLightPropertiesEditorControl with
            // DefaultSmartEvacuationLightInfoControl. A new light identifier needs its own block
            // here to get that pair.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Link)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_ControlGearModule_NotDimmable_Default)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // The three recessed down lighter lens variants each have a separate record with
            // identical controls. The lens type does not change the editor or status view.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_EscapeCorridorLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_AntiPanicLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RecessedDownLighter_HighOutputLevelLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // The surface mounted lens variants mirror the recessed ones above, one record per
            // lens and the same pair each time.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_EscapeCorridorLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_AntiPanicLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_SurfaceMountedDownLighter_HighOutputLevelLens)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_InstallableConversionLED)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_WallSurfaceExitBox)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_WallRecessedExitBox)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // CGMND and CGMD identifiers get the same controls. This code draws no distinction
            // between the two groups.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_WhiteAlluminiumBody)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CinemaTypeExit_AlluminiumBody)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox22M)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_CeilingExitBox34M)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_SurfaceMountedCeilingDSExit)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_MultipleMountBladeExitSign)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // The three flood light wattages (10W, 30W and 50W) are separate identifiers with one
            // shared pair, so the wattage is not reflected in the chosen controls.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight10W)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight30W)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AntiPanicFloodLight50W)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // The motion detector variants of the round bulkhead get the same controls as the
            // plain ones. No extra editor is attached for the detector.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_WhiteBase_MotionDetector)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_RoundBulkHead_SilverBase_MotionDetector)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_IP65ExternalBulkhead)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_WhiteDieCastLuminaireWalkways)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_AnthraziteDieCastLuminaireWalkways)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMND_CompactBulkheadPrismaticDiffuser)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_IP65FresnelDiffuserBulkhead)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // This is the last smart evacuation light record. Blocks added below the endregion
            // line keep working the same way, since the region has no effect on registration.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.SmartEvacuationLight_Synchronized_CGMD_PCSingleDoubleSideLegends)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            #endregion Evacuation Lights

            // The last three audio-visual thermal identifiers sit outside the region but match the
            // other audio-visual detector blocks exactly. What each block registers is set by its
            // identifier alone, whatever the local is called.
            var remote2RepeaterRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_Thermal_RoR)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(remote2RepeaterRecord);

            var headsAddressableRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_Thermal_Static)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(headsAddressableRecord);

            var headsConventionalRecord = new DeviceRecord(DeviceIdentifier.FireDetector_AudioVisual_Thermal_HT)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            // This is the last child record. RegisterCommonDevices sets the two fallback pairs
            // right after this method returns.
            register.RegisterDeviceRecord(headsConventionalRecord);

        }

        /// <summary>
        /// Fills a register with the shared device records. It runs the network records first, then
        /// the child records, then the network and child fallback pairs. Because it is an extension
        /// method, callers write register.RegisterCommonDevices(). Calling it twice hands every
        /// record to RegisterDeviceRecord again, and what happens to a repeated identifier depends
        /// on the register.
        /// </summary>
        public static void RegisterCommonDevices(this DevicesRegister register)
        {
            // The register is checked here and again in each private method, and all three checks
            // disappear in release builds.
            Debug.Assert(register != null);

            // The network records are registered before the child records. Nothing in this method
            // reads the register between the two steps.
            RegisterCommonNetworkDevices(register);
            RegisterCommonChildDevices(register);

            // Network devices without a record of their own fall back to this editor and status
            // view pair. NetworkDevice_VegaProximityDetector is registered with these same two types, but its record carries
            // them itself, so changing this line does not change NetworkDevice_VegaProximityDetector.
            register.RegisterNetworkDeviceControls(typeof(UnknownNetworkDevicePropertiesEditorControl), typeof(BasicCoordinatorInfoControl));
            // This sets the child counterpart of the network pair on the line above. Twenty child
            // records carry this same editor and status view explicitly, so changing this line
            // leaves those records as they are.
            register.RegisterChildDeviceControls(typeof(DefaultChildDevicePropertiesEditorControl), typeof(DefaultChildDeviceInfoControl));
        }

        /// <summary>
        /// Apart from the debug check this method has an empty body, so calling it leaves the
        /// register exactly as it was given.
        /// </summary>
        public static void RegisterAdditionalDevices(this DevicesRegister register)
        {
            Debug.Assert(register != null);
        }
    }
}
