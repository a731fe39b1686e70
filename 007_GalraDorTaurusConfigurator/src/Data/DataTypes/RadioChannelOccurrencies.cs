/*
 * Pairs a radio channel with a usage count that callers raise or lower by one. The channel is
 * fixed once the object is built, and the count has no lower or upper bound.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public class RadioChannelOccurrencies
{
    public RadioChannel Channel { get; private set; }
    public int Occurrencies { get; private set; }

    public RadioChannelOccurrencies(RadioChannel channel, int occurrencies)
    {
        Channel = channel;
        Occurrencies = occurrencies;
    }

    public void IncreaseOccurrencies() { Occurrencies++; }
    public void DecreaseOccurrencies() { Occurrencies--; }
}
