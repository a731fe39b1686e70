/*
 * Dialog icon and button choices; several icon names are aliases that share a value, so Hand, Stop
 * and Error are all 16 and compare equal.
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public enum DialogImage
    {
        None = 0,
        Hand = 16,
        Stop = 16,
        Error = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Information = 64
    }

    public enum DialogButtons
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }
}
