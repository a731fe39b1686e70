/*
 * Event signature used to deliver a channel enumeration result to subscribers.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public delegate void ChannelsResultEventHandler(object sender, ChannelsResultEventArgs e);
}
