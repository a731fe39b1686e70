using System.Linq;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Tasks;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Devices
{
    /// <summary>
    /// Each job's task, as the program creates it, run against the device stand-in's coordinator
    /// (Devices/coordinator.json: a redundant coordinator, expander #2 by radio, three child
    /// devices, a dongle).
    /// </summary>
    public class DeviceJobsTests
    {
        [Fact]
        public async Task AcquireSystem_ReadsTheSystemItsDevicesAndTheRedundantSlave()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var channelInfo = CommunicationDeviceHelper.TryGetUSBDeviceInfo_Coordinator(setup.Communication.NetworkDeviceUSB);
            var channel = setup.Communication.GetChannel(new TargetEndpointInfo(channelInfo, new TargetEndpointSettings(setup.FrequencyBand)));

            await new AcquireSystemTask(channel, setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            var system = setup.DataContext.Systems.Single();
            Assert.Equal(0x4A, system.SystemCode);
            var coordinator = setup.DataContext.GetCoordinator(system);
            Assert.Equal(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, coordinator.Identifier);
            Assert.Equal(9, coordinator.Properties.OtherVirtualAddress);
            Assert.Equal(2, setup.DataContext.GetNetworkDevices(system).Count());
            Assert.Equal(new[] { 0x1111111111UL, 0x2222222222UL, 0x3333333333UL }, setup.DataContext.ChildDevices.Select(c => c.UniqueID).OrderBy(u => u));
        }
    }
}
