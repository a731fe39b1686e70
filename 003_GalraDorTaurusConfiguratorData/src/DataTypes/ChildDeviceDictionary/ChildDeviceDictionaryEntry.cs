/*
 * Pairs one ChildDeviceDictionaryRegister with the byte value held for it.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary
{
    public class ChildDeviceDictionaryEntry
    {
        public ChildDeviceDictionaryRegister Register { get; set; }

        public byte Value { get; set; }
    }
}
