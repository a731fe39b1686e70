/*
 * Runs the FTDI USB discovery with no adapter attached. The network device and dongle services are
 * built over one shared discovery, list no channels and resolve no moniker. They still hand out a
 * channel for a given moniker, whose Open then throws a ChannelException.
 */
using System.Globalization;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Services
{
    public class FTDIDiscoveryTests
    {
        [Fact]
        public void Discovery_WithNothingPlugged_FindsNoAdapter_AndOpeningFails()
        {
            // The English culture makes the error text compare as "Device not found".
            GettextHelper.SetCulture(new CultureInfo("en"));
            // As CommunicationService joins them: both USB services share one discovery.
            var discovery = new FTDIDiscoveryService();
            var networkDevices = new NetworkDeviceUSBService(discovery);
            var dongles = new DongleUSBService(discovery);

            Assert.Empty(networkDevices.GetAvailableChannels());
            Assert.Empty(networkDevices.GetUnknownChannels());
            Assert.Empty(dongles.GetAvailableChannels());
            Assert.Null(networkDevices.TryGetChannelInfo("0103ABCDEFGH"));

            // GetChannel succeeds without any device present; only Open reports that the device is
            // missing.
            var channel = networkDevices.GetChannel(new ChannelInfo { AdapterType = AdapterType.Usb_FTDI, ChannelType = ChannelType.NetworkDeviceUSB, Moniker = "0103ABCDEFGH" });
            var error = Assert.Throws<ChannelException>(() => channel.Open());
            Assert.Equal("Device not found", error.Message);
        }
    }
}
