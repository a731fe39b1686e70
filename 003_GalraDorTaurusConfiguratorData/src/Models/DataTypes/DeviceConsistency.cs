/*
 * Names the association, discovery, linking and update states of a device, plus Consistent. The
 * enum is a plain sequence from 0x00 to 0x08. The hex masks quoted in the comments are not its
 * values, so members are compared one at a time and never combined. Every state except Consistent
 * comes as a pair that differs only in the WithoutSN or WithSN suffix.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum DeviceConsistency : byte
    {       
        // Taurus: TelvanorCore_Device/DeviceState.h

        ToBeAssociatedWithoutSN = 0x00,		// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_ASSOCIATED			 					0x00000001
        ToBeAssociatedWithSN = 0x01,		// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_ASSOCIATED																								0x00000010
        ToBeDiscoveredWithoutSN = 0x02,		// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_RUNNING_SYSTEM_DISCOVERY				 					0x00000100
        ToBeDiscoveredWithSN = 0x03,		// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_RUNNING_SYSTEM_DISCOVERY																								0x00001000
        ToBeLinkedWithoutSN = 0x04,			// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_LINKED												 					0x00010000
        ToBeLinkedWithSN = 0x05,			// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_LINKED																																	0x00100000	
        Consistent = 0x06,			        // XCORE_DEVICE_STATE_BIT_XPD_ALREADY_CONSISTENT										 					0x01000000
        ToBeUpdatedWithoutSN = 0x07,		// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_UPDATED																								0x10000000
        ToBeUpdatedWithSN = 0x08,			// XCORE_DEVICE_STATE_BIT_XPD_TO_BE_UPDATED			 					0x10000001
    };
}
