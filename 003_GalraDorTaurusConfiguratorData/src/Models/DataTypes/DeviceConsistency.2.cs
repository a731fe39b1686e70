/*
 * Device consistency states with codes 0 to 9, declared out of numeric order. Each pending step
 * has a WithoutSN and a WithSN code that sit next to each other in value, for example
 * ToBeLinkedWithoutSN 4 and ToBeLinkedWithSN 5.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum DeviceConsistency : byte
    {
        Consistent = 6,

        ToBeUpdatedWithoutSN = 7,
        ToBeUpdatedWithSN = 8,

        ToBeDiscoveredWithoutSN = 2,
        ToBeDiscoveredWithSN = 3,

        ToBeLinkedWithoutSN = 4,
        ToBeLinkedWithSN = 5,

        ToBeAssociatedWithoutSN = 0,
        ToBeAssociatedWithSN = 1,

        ToBeRedundancyAligned = 9,

        // Other names of the same states, as the callers write them.
        Ok = Consistent,
        /// <summary>
        /// Many names share one value here. Enum.ToString may therefore show any of those names, so
        /// compare states by value. Two switch case labels that use names of the same value will
        /// not compile.
        /// </summary>
        OK = Consistent,
        Programmed = Consistent,
        ConfigNoSys = ToBeDiscoveredWithoutSN,
        NotDiscovered = ToBeDiscoveredWithoutSN,
        ConfigUniqueIDNoSys = ToBeDiscoveredWithSN,
        SysNoConfig = ToBeLinkedWithoutSN,
        SysUniqueIDNoConfig = ToBeLinkedWithSN,
        NeedLink = ToBeLinkedWithSN,
        ConfigSys = ToBeUpdatedWithoutSN,
        ToBeUpdated = ToBeUpdatedWithoutSN,
        ConfigUniqueIDSys = ToBeUpdatedWithSN,
        NeedUpdate = ToBeUpdatedWithSN,
        NeedProgramming = ToBeUpdatedWithSN,
        ChildToBeAttached = ToBeAssociatedWithoutSN,
        ToBeAlignedRedundancy = ToBeRedundancyAligned
    }
}
