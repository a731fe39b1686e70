/*
 * Hands back radio channel selection lists through out parameters: network lists A and B, and
 * field lists A and B, the field lists being given the current field channel A.
 */
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Shared.Services;

public interface IChannelsProvider
{
    void GetNetworkChannels(out IEnumerable<RadioChannelSelectionItem> networkChannelsA,
                            out IEnumerable<RadioChannelSelectionItem> networkChannelsB);

    void GetFieldChannels(RadioChannel currentFieldChannelA,
                          out IEnumerable<RadioChannelSelectionItem> fieldChannelsA,
                          out IEnumerable<RadioChannelSelectionItem> fieldChannelsB);
}
