/*
 * One-byte selector for whether a status LED shows alarm or fault.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls;

public enum StatusLedKind : byte
{
    Alarm,
    Fault
}
