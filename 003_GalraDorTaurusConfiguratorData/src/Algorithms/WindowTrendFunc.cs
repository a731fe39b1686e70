/*
 * Delegate type that combines two double inputs into one double result.
 */
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public delegate double DistanceFunction(double linkQuality, double packetLoss);
}
