/*
 * Event signature used to deliver an adapter enumeration result to subscribers.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    public delegate void AdaptersResultEventHandler(object sender, AdaptersResultEventArgs e);
}
