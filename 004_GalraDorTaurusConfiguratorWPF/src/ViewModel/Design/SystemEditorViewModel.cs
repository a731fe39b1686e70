using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;
using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// View model of the systems dialog: adds and removes systems, and edits a detached copy of the
    /// current system (NewSystem) that is written back only on apply.
    /// </summary>
    public class SystemEditorViewModel : WindowAwareViewModel, IDisposable
    {
        #region Private fields
        private readonly DesignViewModel _designVM;
        private readonly IDialogService _dialogService;
        private SystemViewModel _newSystem;
        #endregion

        #region Public properties
        public ReadOnlyNotifiableCollection<SystemViewModel> Systems => _designVM.Systems;

        public SystemViewModel CurrentSystem
        {
            get => _designVM.CurrentSystem;
            set => _designVM.CurrentSystem = value;
        }

        public SystemViewModel NewSystem
        {
            get => _newSystem;
            private set => SetProperty(ref _newSystem, value, nameof(NewSystem));
        }
        #endregion

        #region Public events
        public event EventHandler RequestAcquireSystem;
        public event EventHandler RequestChangePassword;
        #endregion

        #region Public commands
        public RelayCommand AddSystem { get; private set; }
        public RelayCommand RemoveSystem { get; private set; }
        public RelayCommand AcquireSystem { get; private set; }
        public RelayCommand ChangePassword { get; private set; }
        public RelayCommand ApplySystem { get; private set; }
        public RelayCommand ApplySystemAndClose { get; private set; }
        #endregion

        #region Commands definition
        private void _AddSystem()
        {
            Debug.WriteLine("SystemEditorViewModel: _AddSystem()");

            _designVM.AddSystem();
        }

        private void _RemoveSystem()
        {
            Debug.WriteLine("SystemEditorViewModel: _RemoveSystem()");

            string question = GettextHelper.Catalog.GetString("Are you sure you want to remove the current system?");
            if (_dialogService.AskQuestion(question, string.Empty, DialogButtons.YesNo, DialogImage.Question))
            {
                _designVM.RemoveSystem(CurrentSystem);
            }
        }

        /// <summary>
        /// A site keeps at least one system.
        /// </summary>
        private bool _RemoveSystem_CanExecute() => CurrentSystem != null && Systems.Count > 1;

        private void _AcquireSystem()
        {
            Debug.WriteLine("SystemEditorViewModel: _AcquireSystem()");

            RequestAcquireSystem?.Invoke(this, EventArgs.Empty);
        }

        private void _ChangePassword()
        {
            Debug.WriteLine("SystemEditorViewModel: _ChangePassword()");

            RequestChangePassword?.Invoke(this, EventArgs.Empty);
        }

        private bool _CurrentSystem_CanExecute() => CurrentSystem != null;

        /// <summary>
        /// Writes NewSystem back to the current system. A new system code or network channel
        /// marks the system for discovery (or its coordinator for programming).
        /// </summary>
        private bool _TryApplySystem()
        {
            Debug.WriteLine("SystemEditorViewModel: _TryApplySystem()");

            if (_designVM.ContainsSystemCode(NewSystem))
            {
                _dialogService.ShowError(GettextHelper.Catalog.GetString("The system code {0} is already used by another system of the site.", NewSystem.SystemCode));
                return false;
            }

            bool radioChanged = (NewSystem.SystemCode != CurrentSystem.SystemCode)
                || (NewSystem.NetworkChannelA != CurrentSystem.NetworkChannelA)
                || (NewSystem.NetworkChannelB != CurrentSystem.NetworkChannelB);

            NewSystem.CopyTo(CurrentSystem);
            _designVM.UpdateSystem(CurrentSystem);

            if (radioChanged)
            {
                _designVM.SetSystemConsistency(CurrentSystem, true);
            }

            return true;
        }

        private bool _ApplySystem_CanExecute() => NewSystem != null && CurrentSystem != null && !NewSystem.Equals(CurrentSystem);
        #endregion

        #region Constructors
        public SystemEditorViewModel(DesignViewModel designVM, IDialogService dialogService)
        {
            Debug.Assert(designVM != null);
            Debug.Assert(dialogService != null);

            _designVM = designVM;
            _dialogService = dialogService;

            _designVM.PropertyChanged += _DesignVM_PropertyChanged;

            AddSystem = new RelayCommand(_AddSystem);
            RemoveSystem = new RelayCommand(_RemoveSystem, _RemoveSystem_CanExecute);
            AcquireSystem = new RelayCommand(_AcquireSystem);
            ChangePassword = new RelayCommand(_ChangePassword, _CurrentSystem_CanExecute);
            ApplySystem = new RelayCommand(() => _TryApplySystem(), _ApplySystem_CanExecute);
            ApplySystemAndClose = new RelayCommand(() =>
            {
                if (!_ApplySystem_CanExecute() || _TryApplySystem())
                    CloseWindow();
            });

            RefreshSystem();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A new current system (added, removed or picked) gets a fresh copy to edit.
        /// </summary>
        private void _DesignVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DesignViewModel.CurrentSystem))
            {
                OnPropertyChanged(nameof(CurrentSystem));
                RefreshSystem();
            }
        }

        /// <summary>
        /// The design view model outlives the dialog scope that disposes this one.
        /// </summary>
        public void Dispose() => _designVM.PropertyChanged -= _DesignVM_PropertyChanged;

        /// <summary>
        /// Discards the edits and copies the current system again, for example after it was read
        /// from the devices.
        /// </summary>
        public void RefreshSystem()
        {
            NewSystem = (CurrentSystem != null) ? new SystemViewModel(CurrentSystem) : null;
        }

        /// <summary>
        /// The network channels the current system may use, those of the site's other systems
        /// marked as used.
        /// </summary>
        public void GetNetworkChannels(out IEnumerable<RadioChannelSelectionItem> networkChannelsA, out IEnumerable<RadioChannelSelectionItem> networkChannelsB)
        {
            _designVM.GetNetworkChannels(out networkChannelsA, out networkChannelsB);
        }
        #endregion
    }
}
