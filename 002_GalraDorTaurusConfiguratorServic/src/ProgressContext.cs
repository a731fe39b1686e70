/*
 * Base for observable progress state shown in the UI: a progress message, an error flag and error
 * text, plus the coordinator it belongs to. Each setter routes SetProperty through the injected
 * dispatcher, so change notifications are raised on the UI thread. Only subclasses can set the
 * error values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Services
{
	public abstract class ProgressContext : ObservableObject
    {
		protected readonly IDispatcherService _dispatcher;

		private string _progressMessage;
		private bool _hasErrors;
		private string _errorMessage;

		public CoordinatorViewModel Coordinator { get; private set; }

		public string ProgressMessage
		{
			get => _progressMessage;
			set => _dispatcher.InvokeOnUI(() => SetProperty(ref _progressMessage, value));
		}

		public bool HasErrors
		{
			get => _hasErrors;
			protected set => _dispatcher.InvokeOnUI(() => SetProperty(ref _hasErrors, value));
		}

		public string ErrorMessage
		{
			get => _errorMessage;
			protected set => _dispatcher.InvokeOnUI(() => SetProperty(ref _errorMessage, value));
		}

		public ProgressContext(IDispatcherService dispatcher, CoordinatorViewModel coordinator)
		{
            Debug.Assert(dispatcher != null);
			// _dispatcher must be assigned before the initial property writes below, since every
			// setter calls it.
			_dispatcher = dispatcher;
			Coordinator = coordinator;

			ProgressMessage = string.Empty;
			HasErrors = false;
			ErrorMessage = string.Empty;
		}

		public abstract void SetStartingMessage(string message);
	}
}
