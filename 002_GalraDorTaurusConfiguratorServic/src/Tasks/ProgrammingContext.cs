/*
 * Adds two device-programming flags to the progress state, plus a way to put the whole context
 * into an error state. Derived classes supply the expander count.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public abstract class ProgrammingContext : ProgressContext
    {
        private bool _isProgrammingDevices;
        /// <summary>
        /// Like the base properties, the setter hands the change to the dispatcher, so Set and its
        /// PropertyChanged notification run on the UI thread.
        /// </summary>
        public bool IsProgrammingDevices
        {
            get { return _isProgrammingDevices; }
            set { _dispatcher.InvokeOnUI(() => Set("IsProgrammingDevices", ref _isProgrammingDevices, value)); }
        }

        private bool _hasProgrammedDevices;
        public bool HasProgrammedDevices
        {
            get { return _hasProgrammedDevices; }
            set { _dispatcher.InvokeOnUI(() => Set("HasProgrammedDevices", ref _hasProgrammedDevices, value)); }
        }

        public abstract int GetExpandersCount();

        /// <summary>
        /// Within one UI dispatch it clears the progress message and both programming flags before
        /// setting HasErrors and ErrorMessage, so no programming state stays shown beside the
        /// error.
        /// </summary>
        public void SetError(string message)
        {
            Debug.Assert(message != null);
            _dispatcher.InvokeOnUI(() =>
            {
                ProgressMessage = string.Empty;
                IsProgrammingDevices = false;
                HasProgrammedDevices = false;
                HasErrors = true;
                ErrorMessage = message;
            });
        }

        public ProgrammingContext(CoordinatorViewModel coordinator, IDispatcherService dispatcher)
            : base(dispatcher, coordinator)
        {
            // Both flags are set explicitly through the dispatcher, after the base constructor has
            // initialised its own state.
            IsProgrammingDevices = false;
            HasProgrammedDevices = false;
        }

    }
}
