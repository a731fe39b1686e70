/*
 * Extends the progress context with flags for whether device programming is running or has
 * finished. Each flag write goes through the dispatcher to the UI thread before raising change
 * notifications. SetStartingMessage sets the message and turns programming on. SetError clears the
 * message and both flags, then records the error.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Services
{
	public abstract class ProgrammingContext : ProgressContext
    {
		private bool _isProgrammingDevices;
		private bool _hasProgrammedDevices;

		public abstract int GetExpandersCount();

		public bool IsProgrammingDevices
		{
			get => _isProgrammingDevices;
			set => _dispatcher.InvokeOnUI(() => SetProperty(ref _isProgrammingDevices, value));
		}

		public bool HasProgrammedDevices
		{
			get => _hasProgrammedDevices;
			set => _dispatcher.InvokeOnUI(() => SetProperty(ref _hasProgrammedDevices, value));
		}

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

        /// <summary>
        /// The base constructor takes dispatcher before coordinator and assigns _dispatcher first,
        /// which the flag setters below need.
        /// </summary>
        public ProgrammingContext(CoordinatorViewModel coordinator, IDispatcherService dispatcher) : base (dispatcher, coordinator)
        {
            IsProgrammingDevices = false;
            HasProgrammedDevices = false;
        }

		public override void SetStartingMessage(string message)
		{
			Debug.Assert(message != null);
			_dispatcher.InvokeOnUI(() =>
			{
				ProgressMessage = message;
                IsProgrammingDevices = true;
			});
		}
	}
}
