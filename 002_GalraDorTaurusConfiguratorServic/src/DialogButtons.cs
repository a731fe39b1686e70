/*
 * Button sets offered by dialogs; the value 2 is not used.
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public enum DialogButtons
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }
}
