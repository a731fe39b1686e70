/*
 * Output subtype byte, equal to the low byte of EventIdentifier's Output_ codes 0x0700 to 0x0702.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_Output : byte
    {
        None = 0x00,
        OutputGroupActivation = 0x01,
        ChildDeviceActivation = 0x02,
        _Reserved = 0xFF,
    }
}
