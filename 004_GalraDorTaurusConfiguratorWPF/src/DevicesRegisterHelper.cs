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
    /// Maps each device identifier to the editor control type and status view control type used for
    /// it. Records are split into network devices (coordinators, expanders, translators, bridges,
    /// hubs) and child devices on a loop.
    /// </summary>
    public static class DevicesRegisterHelper
    {
        /// <summary>
        /// Registers one record per network device identifier. The local variable is reused, but
        /// each assignment builds a new DeviceRecord, so reassigning it does not alter a record
        /// already passed to the register. Keep each identifier to a single record here, because
        /// the result of registering one twice depends on DevicesRegister.
        /// </summary>
        private static void RegisterCommonNetworkDevices(DevicesRegister register)
        {
            Debug.Assert(register != null);

            // Same pair as the network fallback set in RegisterCommonDevices. The other basic
            // coordinator, BasicRcAlt, has its own editor.
            var coordinatorRecord = new DeviceRecord(DeviceIdentifier.BasicRc)
            {
                PropertiesEditorControlType = typeof(UnknownNetworkDevicePropertiesEditorControl),
                InfoControlType = typeof(BasicCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // Pairs an expander editor with the coordinator status view; editor and view are
            // chosen independently for each identifier.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.DefaultRc)
            {
                PropertiesEditorControlType = typeof(ConventionalExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // DefaultExp, DefaultRcAlt, DefaultRcAlt2 and DefaultRcAlt3 all use the default
            // expander pair, so a change to that pair has to be made on all four.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.DefaultExp)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // VegaTranslator shares the coordinator status view with the bridge records but has
            // its own editor. RCTranslator uses the separate Mark2 pair further down.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.VegaTranslator)
            {
                PropertiesEditorControlType = typeof(VegaTranslatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // VegaBridgeMcu, EvmeriaBridgeMcu and VegaBridgeMcuAlt share this pair.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.VegaBridgeMcu)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.EvmeriaBridgeMcu)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // Both evacuation hubs show the same status view but use separate Vega and Evmeria
            // editors.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.VegaTranslatorAlt)
            {
                PropertiesEditorControlType = typeof(VegaEvacuationHubPropertiesEditorControl),
                InfoControlType = typeof(EvacuationHubInfoControl)
            };

            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.EvmeriaTranslatorAlt)
            {
                PropertiesEditorControlType = typeof(EvmeriaEvacuationHubPropertiesEditorControl),
                InfoControlType = typeof(EvacuationHubInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.DefaultRcAlt)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.DefaultRcAlt2)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.DefaultRcAlt3)
            {
                PropertiesEditorControlType = typeof(DefaultExpanderPropertiesEditorControl),
                InfoControlType = typeof(DefaultExpanderInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.VegaBridgeMcuAlt)
            {
                PropertiesEditorControlType = typeof(DefaultBridgeMCUCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(DefaultCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.BasicRcAlt)
            {
                PropertiesEditorControlType = typeof(BasicCoordinatorPropertiesEditorControl),
                InfoControlType = typeof(BasicCoordinatorInfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            // RCTranslator and RCExpander are the only network records with Mark2 controls.
            coordinatorRecord = new DeviceRecord(DeviceIdentifier.RCTranslator)
            {
                PropertiesEditorControlType = typeof(VegaTranslatorMark2PropertiesEditorControl),
                InfoControlType = typeof(VegaTranslatorMark2InfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);

            coordinatorRecord = new DeviceRecord(DeviceIdentifier.RCExpander)
            {
                PropertiesEditorControlType = typeof(ExpanderMark2PropertiesEditorControl),
                InfoControlType = typeof(ExpanderMark2InfoControl)
            };
            register.RegisterDeviceRecord(coordinatorRecord);
        }

        /// <summary>
        /// Registers one record per loop device identifier. The reused locals (fireDetectorRecord,
        /// callPointRecord, evacuationLightRecord) each get a fresh DeviceRecord before
        /// registration. Records that use DefaultChildDevicePropertiesEditorControl with
        /// DefaultChildDeviceInfoControl match the child fallback but are still listed by
        /// identifier.
        /// </summary>
        private static void RegisterCommonChildDevices(DevicesRegister register)
        {
            Debug.Assert(register != null);

            // Unlike the other optical detectors, this one keeps the generic child status view
            // rather than DefaultFireDetectorInfoControl.
            var fireDetectorRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultOpticalDetector)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            // Only this detector and VegaDefaultOpticalDetectorAlt use the dedicated optical
            // editor.
            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.VegaMultipointOpticalDetector)
            {
                PropertiesEditorControlType = typeof(OpticalDetectorPropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultOpticalDetectorAlt)
            {
                PropertiesEditorControlType = typeof(OpticalDetectorPropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            // The RC optical detectors keep the generic editor but show the fire detector status
            // view.
            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.RCOpticalDetector)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.RCOpticalDetectorAlt)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.RCOpticalDetectorAlt2)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            fireDetectorRecord = new DeviceRecord(DeviceIdentifier.RCOpticalDetectorAlt3)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultFireDetectorInfoControl)
            };
            register.RegisterDeviceRecord(fireDetectorRecord);

            // DefaultCallPoint uses the generic status view, while the Vega and RC call points
            // below use DefaultCallPointInfoControl.
            var callPointRecord = new DeviceRecord(DeviceIdentifier.DefaultCallPoint)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            callPointRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultCallPoint)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            callPointRecord = new DeviceRecord(DeviceIdentifier.RCCallPoint)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            var fireInputModuleRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultFireInputModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(fireInputModuleRecord);

            var generalFireInputModuleRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultGeneralFireInputModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultInputModuleInfoControl)
            };

            register.RegisterDeviceRecord(generalFireInputModuleRecord);

            // Hush buttons are registered through the call point variable and share the call point
            // status view. Only VegaHushButtonAlt gets its own editor.
            callPointRecord = new DeviceRecord(DeviceIdentifier.VegaHushButton)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            callPointRecord = new DeviceRecord(DeviceIdentifier.VegaHushButtonAlt)
            {
                PropertiesEditorControlType = typeof(HushButtonPropertiesEditorControl),
                InfoControlType = typeof(DefaultCallPointInfoControl)
            };

            register.RegisterDeviceRecord(callPointRecord);

            var sounderControlModuleRecord = new DeviceRecord(DeviceIdentifier.VegaSounderModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(sounderControlModuleRecord);

            var deltaSounderModuleRecord = new DeviceRecord(DeviceIdentifier.VegaMiniDeltaSounderModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(deltaSounderModuleRecord);

            var deltaBeaconRecord = new DeviceRecord(DeviceIdentifier.VegaMiniDeltaSounderBeacon)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(deltaBeaconRecord);

            var echoModuleRecord = new DeviceRecord(DeviceIdentifier.VegaMiniEchoModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(echoModuleRecord);

            var echoBeaconRecord = new DeviceRecord(DeviceIdentifier.VegaMiniEchoBeaconRecord)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(echoBeaconRecord);

            // Registered inline without a local; the result is the same as for the records built
            // into a variable first.
            register.RegisterDeviceRecord(new DeviceRecord(DeviceIdentifier.VegaMiniSounderModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            });

            var eolCounterModuleRecord = new DeviceRecord(DeviceIdentifier.VegaEolCounterModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(eolCounterModuleRecord);

            var rcSounderRecord = new DeviceRecord(DeviceIdentifier.RCSounderExtenderModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(rcSounderRecord);

            var mcpDetectorModuleRecord = new DeviceRecord(DeviceIdentifier.VegaMcpDetectorModule)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(mcpDetectorModuleRecord);

            // VegaDoorHolder uses the generic pair, while VegaDoorHolderAlt below has dedicated
            // door holder controls.
            var doorModuleRecord = new DeviceRecord(DeviceIdentifier.VegaDoorHolder)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(doorModuleRecord);

            // This is the only output module with its own editor and status view.
            // VegaConventionalOutputModuleAlt uses the generic pair.
            var outputModuleRecord = new DeviceRecord(DeviceIdentifier.VegaOutputModule)
            {
                PropertiesEditorControlType = typeof(OutputModulePropertiesEditorControl),
                InfoControlType = typeof(DefaultOutputModuleInfoControl)
            };

            register.RegisterDeviceRecord(outputModuleRecord);

            var conventionalModuleRecord = new DeviceRecord(DeviceIdentifier.VegaConventionalOutputModuleAlt)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(conventionalModuleRecord);

            var doorModuleRecord2 = new DeviceRecord(DeviceIdentifier.VegaDoorHolderAlt)
            {
                PropertiesEditorControlType = typeof(DoorHolderPropertiesEditorControl),
                InfoControlType = typeof(DoorHolderInfoControl)
            };
            register.RegisterDeviceRecord(doorModuleRecord2);

            var cau54Record = new DeviceRecord(DeviceIdentifier.EvmeriaCAU)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };
            register.RegisterDeviceRecord(cau54Record);

            var firemansSwitchRecord = new DeviceRecord(DeviceIdentifier.VegaFiremansSwitch)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(firemansSwitchRecord);

            var controlLOPRecord = new DeviceRecord(DeviceIdentifier.VegaLOPController)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(controlLOPRecord);

            #region Evacuation Lights

            // The plain default evacuation light uses the generic child pair. Every other
            // identifier in this region uses the smart evacuation light pair.
            var evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaDefaultEvacuationLight)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            // From here to the end of the region, all records share one pair, so a change to the
            // smart light controls has to be made on each record.
            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaJP)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaPh)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaPh2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaPh3)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaEu)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaEu2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaEu3)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaEu4)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightFaEu5)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightFaMinni)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationREFaMinni2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightJIS8204)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightJIS8204Byte)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightJISMinni)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightJISMinni2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightEU)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightEU2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightEU3)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightEU4)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightEU5)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightEUMinni)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightEUMinni2)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLight2JIS8204)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLight2JIS8204Byte)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightGEN3PlusFaUS)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightGEN3PlusFaEU)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightGEN3PluslFaPh)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightGEN3PlusFaJP)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationMonitoredLightGEN3PlusJIS8204)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            evacuationLightRecord = new DeviceRecord(DeviceIdentifier.VegaEvacuationLightBasic)
            {
                PropertiesEditorControlType = typeof(DefaultSmartEvacuationLightPropertiesEditorControl),
                InfoControlType = typeof(DefaultSmartEvacuationLightInfoControl)
            };

            register.RegisterDeviceRecord(evacuationLightRecord);

            #endregion Evacuation Lights

            var remote2RepeaterRecord = new DeviceRecord(DeviceIdentifier.VegaRemote2Repeater)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(remote2RepeaterRecord);

            // Addressable and conventional monitored heads share the generic child pair.
            var headsAddressableRecord = new DeviceRecord(DeviceIdentifier.VegaHeadsMonitoredAdressable)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(headsAddressableRecord);

            var headsConventionalRecord = new DeviceRecord(DeviceIdentifier.VegaHeadsMonitoredConventional)
            {
                PropertiesEditorControlType = typeof(DefaultChildDevicePropertiesEditorControl),
                InfoControlType = typeof(DefaultChildDeviceInfoControl)
            };

            register.RegisterDeviceRecord(headsConventionalRecord);

        }

        /// <summary>
        /// Entry point that fills the register with every known record and then sets the two
        /// fallback pairs. The Debug.Assert runs only in debug builds. Because this is an extension
        /// method, it can be called on a null register without failing at the call site. In a
        /// release build that null is passed on and fails at the first RegisterDeviceRecord call
        /// with a NullReferenceException.
        /// </summary>
        public static void RegisterCommonDevices(this DevicesRegister register)
        {
            Debug.Assert(register != null);

            RegisterCommonNetworkDevices(register);
            RegisterCommonChildDevices(register);

            // Network devices without a record of their own fall back to this editor and status
            // view pair. BasicRc is registered with these same two types, but its record carries
            // them itself, so changing this line does not change BasicRc.
            register.RegisterNetworkDeviceControls(typeof(UnknownNetworkDevicePropertiesEditorControl), typeof(BasicCoordinatorInfoControl));
            // Loop devices without a record fall back to this pair. Many records in
            // RegisterCommonChildDevices name these same two types explicitly, so they keep them
            // if this fallback is changed.
            register.RegisterChildDeviceControls(typeof(DefaultChildDevicePropertiesEditorControl), typeof(DefaultChildDeviceInfoControl));
        }

        public static void RegisterAdditionalDevices(this DevicesRegister register)
        {
            Debug.Assert(register != null);
        }
    }
}
