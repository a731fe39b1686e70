/*
 * Dialog icons. Several names share one value, so a value cannot be turned back into a single
 * name.
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public enum DialogImage
    {
        None = 0x00000000,

        Hand = 0x00000010,
        Stop = 0x00000010,
        Error = 0x00000010,

        Question = 0x00000020,

        Exclamation = 0x00000030,
        Warning = 0x00000030,

        Asterisk = 0x00000040,
        Information = 0x00000040
    }
}
