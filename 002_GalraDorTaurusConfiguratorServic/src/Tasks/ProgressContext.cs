/*
 * Observable progress and error state for a running task, bound by the UI and updated from
 * background work. Every setter routes through the dispatcher, so MVVM Light's Set changes the
 * field and raises PropertyChanged on the UI thread. Set raises nothing when the value is
 * unchanged.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class ProgressContext : ObservableObject
    {
        protected readonly IDispatcherService _dispatcher;

        public CoordinatorViewModel Coordinator { get; private set; }

        private string _progressMessage;
        public string ProgressMessage
        {
            get { return _progressMessage; }
            set { _dispatcher.InvokeOnUI(() => Set("ProgressMessage", ref _progressMessage, value)); }
        }

        private bool _hasErrors;
        public bool HasErrors
        {
            get { return _hasErrors; }
            // Only this class and derived classes can mark errors, as ProgrammingContext.SetError
            // does.
            protected set { _dispatcher.InvokeOnUI(() => Set("HasErrors", ref _hasErrors, value)); }
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            protected set { _dispatcher.InvokeOnUI(() => Set("ErrorMessage", ref _errorMessage, value)); }
        }

        public ProgressContext(IDispatcherService dispatcher, CoordinatorViewModel coordinator)
        {
            Debug.Assert(dispatcher != null);

            _dispatcher = dispatcher;
            Coordinator = coordinator;

            // The context starts with empty strings, not null, and with no errors.
            ProgressMessage = string.Empty;
            HasErrors = false;
            ErrorMessage = string.Empty;
        }
    }
}
