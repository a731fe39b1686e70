/*
 * Checks the channel plan per frequency band. It covers which radio channels form network sets A
 * and B at 868 and 915 MHz, that the two bands swap those sets and which channel is each set's
 * default. It also checks that the field channels stay apart from the network ones, and that a
 * band with no plan throws.
 */
using System;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Data
{
    public class RadioChannelPlanTests
    {
        [Fact]
        public void NetworkChannelSets_SwapBetween868And915MHz_AndTheDefaultIsTheFirstOfEachSet()
        {
            // Compared as lists: Mono boxes the items of an enum array as their underlying type.
            var a868 = FrequencyBand.ISM_868_MHz.GetNetworkChannelsA().ToList();
            var b868 = FrequencyBand.ISM_868_MHz.GetNetworkChannelsB().ToList();

            // Range(9, 8) yields channels 9 to 16, and Range(45, 8) below yields 45 to 52.
            Assert.Equal(Enumerable.Range(9, 8).Select(c => (RadioChannel)c).ToList(), a868);
            Assert.Equal(Enumerable.Range(45, 8).Select(c => (RadioChannel)c).ToList(), b868);
            // At 915 MHz, set A is the 868 MHz set B (45 to 52), and set B is the 868 MHz set A (9
            // to 16).
            Assert.Equal(b868, FrequencyBand.ISM_915_MHz.GetNetworkChannelsA().ToList());
            Assert.Equal(a868, FrequencyBand.ISM_915_MHz.GetNetworkChannelsB().ToList());
            Assert.Equal(a868[0], FrequencyBand.ISM_868_MHz.GetDefaultNetworkChannelA());
            Assert.Equal(b868[0], RadioChannelHelper.GetDefaultNetworkChannelB(FrequencyBand.ISM_868_MHz));
        }

        [Fact]
        public void FieldChannels_DoNotOverlapTheNetworkChannels()
        {
            var band = FrequencyBand.ISM_915_MHz;
            var network = band.GetNetworkChannelsA().Concat(band.GetNetworkChannelsB());
            var field = band.GetFieldChannelsA().Concat(band.GetFieldChannelsB()).ToList();

            Assert.NotEmpty(field);
            // Intersect uses the channels' default equality, so any channel that is in both lists
            // makes this fail.
            Assert.Empty(field.Intersect(network));
            Assert.Equal(field[0], band.GetDefaultFieldChannelA());
        }

        [Fact]
        public void BandsWithoutAPlan_Throw()
        {
            // ThrowsAny passes for any exception type, derived ones included.
            Assert.ThrowsAny<Exception>(() => FrequencyBand.ISM_434_MHz.GetNetworkChannelsA());
        }
    }
}
