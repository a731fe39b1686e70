/*
 * Identifies known firmware defects, one named member each.
 */
namespace GalraDor.TaurusConfigurator.Services.KnowledgeBase
{
    public enum FirmwareBug
    {
        Bug_202004xx_SynchronizationTiming
    }
}
