/*
 * Adds non-blocking enumeration to a channel source: a start call, progress events, an
 * EnumerationCompleted event carrying the results, and IsBusy.
 */
using System;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
	public interface IAsyncChannelService : IChannelService, INotifyPropertyChanged
	{
		void StartGetAvailableDevices();

		event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		event EventHandler<ChannelsResultEventArgs> EnumerationCompleted;

		bool IsBusy { get; }
	}
}
