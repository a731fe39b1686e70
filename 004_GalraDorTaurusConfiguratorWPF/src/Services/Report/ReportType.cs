/*
 * Distinguishes the two report kinds: edit and maintenance.
 */
namespace GalraDor.TaurusConfigurator.WPF.Services.Report;

internal enum ReportType
{
    Edit,
    Maintenance
}
