/*
 * Checks the English texts that EventStrings builds for events: analog values taken from
 * OptionalData, the Restored suffix, link quality changes per path, and the fallback text for
 * codes it does not know.
 */
using System.Globalization;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Resources;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Data
{
    public class EventStringsTests
    {
        [Fact]
        public void OpticalFireAlarm_ShowsItsAnalogValues_AndTheRestoredMark()
        {
            // Each test sets the culture itself, since the expected strings are English and the
            // tests may run in any order.
            Localization.GettextHelper.SetCulture(new CultureInfo("en"));
            var e = new Event
            {
                EventType = EventType.ChildDeviceAlarm,
                EventSubtype = (byte)EventSubtype_ChildDeviceAlarm.FireAlarmWithAnalogValue,
                DeviceType = DeviceType.FireDetector,
                DeviceSubtype = (byte)DeviceSubtype_FireDetector.Optical,
                OptionalData = 0x0021,
                Restored = true
            };

            // The type and subtype combine into one event identifier.
            Assert.Equal(EventIdentifier.ChildDeviceAlarm_FireAlarmWithAnalogValue, e.EventIdentifier);
            // Both analog readings come from OptionalData, and Restored = true appends the
            // Restored mark to the text.
            Assert.Equal("Fire alarm (Optical=16, Contamination=32) (Restored)", EventStrings.GetString(e));
        }

        [Fact]
        public void LinkQualityChange_NamesEachPathsOldAndNewLevel()
        {
            Localization.GettextHelper.SetCulture(new CultureInfo("en"));
            var e = new Event
            {
                EventType = EventType.Lifecycle,
                EventSubtype = (byte)EventSubtype_Lifecycle.LinkQualityChanged,
                DeviceType = DeviceType.NetworkDevice,
                DeviceSubtype = 0x02,
                OptionalData = 0x1B
            };

            // OptionalData 0x1B alone carries the old and new levels of both paths; the arrow is
            // written as U+2192.
            Assert.Equal("Link quality changed (1st path: Excellent \u2192 Low, 2nd path: Good \u2192 Worst)", EventStrings.GetString(e));
        }

        [Fact]
        public void UnknownSubtypes_AndReservedTypes_GiveTheUnknownText()
        {
            Localization.GettextHelper.SetCulture(new CultureInfo("en"));

            // An unlisted subtype and a reserved event type both give the same fallback text
            // rather than an exception.
            Assert.Equal("(Unknown)", EventStrings.GetString(new Event { EventType = EventType.ChildDeviceAlarm, EventSubtype = 0x7E }));
            Assert.Equal("(Unknown)", EventStrings.GetString(new Event { EventType = EventType._Reserved2 }));
        }
    }
}
