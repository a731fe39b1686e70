/*
 * Lists virtual address selection items for a system and an optional network device, optionally
 * narrowed to a child device, and tells whether a system has a loop address.
 */
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Shared.Services;

public interface IVirtualAddressesProvider
{
    IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(int systemID, int? networkDeviceID);

    IEnumerable<VirtualAddressSelectionItem> GetVirtualAddresses(int systemID, int? networkDeviceID, int childDeviceID);

    bool HasLoopAddress(int systemID);
}
