/*
 * Names known firmware bugs; it has one member, at value 0.
 */
namespace GalraDor.TaurusConfigurator.Services.KnowledgeBase
{
	public enum FirmwareBug
	{
		Bug_202004xx_SynchronizationTiming,
	}
}
