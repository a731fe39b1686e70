/*
 * The dialog's selections and lists live in the shared design view model, and this class reads and
 * writes them through it. Its PropertyChanged is relayed here and rebuilds the edit copies, so any
 * change of current building or floor, made here or elsewhere, discards unapplied edits. The apply
 * commands copy the edit copy onto the current object and then ask the design view model to update
 * it. The AndClose variants apply only when something differs, and they always close. Dispose must
 * be called to detach from the design view model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;
using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// View model of the floors dialog: adds and removes buildings and floors, and edits detached
    /// copies of the current building (NewBuilding) and floor (NewFloor) that are written back only
    /// on apply.
    /// </summary>
    public class FloorEditorViewModel : WindowAwareViewModel, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Owner of the buildings, floors and selections. Every list and Current property here goes
        /// through it.
        /// </summary>
        private readonly DesignViewModel _designVM;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Edit copy of CurrentFloor. It is null while no floor is selected and is replaced
        /// whenever the design view model reports a new current floor.
        /// </summary>
        private FloorViewModel _newFloor;
        private BuildingViewModel _newBuilding;
        #endregion

        #region Public properties
        public ReadOnlyNotifiableCollection<BuildingViewModel> Buildings => _designVM.Buildings;

        public BuildingViewModel CurrentBuilding
        {
            get => _designVM.CurrentBuilding;
            // The value goes straight to the design view model. Its change event then comes back
            // through _DesignVM_PropertyChanged, which raises this property's notification and
            // rebuilds NewBuilding.
            set => _designVM.CurrentBuilding = value;
        }

        /// <summary>
        /// The floors of the current building.
        /// </summary>
        public ICollectionView FilteredFloors => _designVM.FilteredFloors;

        public FloorViewModel CurrentFloor
        {
            get => _designVM.CurrentFloor;
            set => _designVM.CurrentFloor = value;
        }

        public FloorViewModel NewFloor
        {
            get => _newFloor;
            private set => SetProperty(ref _newFloor, value, nameof(NewFloor));
        }

        public BuildingViewModel NewBuilding
        {
            get => _newBuilding;
            private set => SetProperty(ref _newBuilding, value, nameof(NewBuilding));
        }
        #endregion

        #region Public events
        /// <summary>
        /// The view picks an image file and sets NewFloor.BackgroundImage.
        /// </summary>
        public event EventHandler RequestSelectBackgroundImage;
        #endregion

        #region Public commands
        public RelayCommand AddBuilding { get; private set; }
        public RelayCommand RemoveBuilding { get; private set; }
        public RelayCommand ApplyBuilding { get; private set; }
        public RelayCommand ApplyBuildingAndClose { get; private set; }
        public RelayCommand AddFloor { get; private set; }
        public RelayCommand RemoveFloor { get; private set; }
        public RelayCommand SelectBackgroundImage { get; private set; }
        public RelayCommand ClearBackgroundImage { get; private set; }
        public RelayCommand ApplyFloor { get; private set; }
        public RelayCommand ApplyFloorAndClose { get; private set; }
        #endregion

        #region Commands definition
        private void _AddBuilding()
        {
            Debug.WriteLine("FloorEditorViewModel: _AddBuilding()");

            _designVM.AddBuilding();
        }

        private void _RemoveBuilding()
        {
            Debug.WriteLine("FloorEditorViewModel: _RemoveBuilding()");

            string question = GettextHelper.Catalog.GetString("Are you sure you want to remove the current building?");
            // Nothing is removed unless the user answers Yes.
            if (_dialogService.AskQuestion(question, string.Empty, DialogButtons.YesNo, DialogImage.Question))
            {
                _designVM.RemoveBuilding(CurrentBuilding);
            }
        }

        private void _ApplyBuilding()
        {
            Debug.WriteLine("FloorEditorViewModel: _ApplyBuilding()");

            // The edited values are copied onto the live building first, so the update that
            // follows sees them.
            NewBuilding.CopyTo(CurrentBuilding);
            _designVM.UpdateBuilding(CurrentBuilding);
        }

        /// <summary>
        /// Requires both objects and a copy that is not Equals to the current building. NewBuilding
        /// starts as a copy of CurrentBuilding, so BuildingViewModel.Equals decides what counts as
        /// unchanged.
        /// </summary>
        private bool _ApplyBuilding_CanExecute() => NewBuilding != null && CurrentBuilding != null && !NewBuilding.Equals(CurrentBuilding);

        private void _AddFloor()
        {
            Debug.WriteLine("FloorEditorViewModel: _AddFloor()");

            _designVM.AddFloor();
        }

        private void _RemoveFloor()
        {
            Debug.WriteLine("FloorEditorViewModel: _RemoveFloor()");

            string question = GettextHelper.Catalog.GetString("Are you sure you want to remove the current floor?");
            if (_dialogService.AskQuestion(question, string.Empty, DialogButtons.YesNo, DialogImage.Question))
            {
                _designVM.RemoveFloor(CurrentFloor);
            }
        }

        private void _ApplyFloor()
        {
            Debug.WriteLine("FloorEditorViewModel: _ApplyFloor()");

            NewFloor.CopyTo(CurrentFloor);
            _designVM.UpdateFloor(CurrentFloor);
        }

        /// <summary>
        /// The same rule applies to floors, with FloorViewModel.Equals deciding whether there is
        /// anything to apply.
        /// </summary>
        private bool _ApplyFloor_CanExecute() => NewFloor != null && CurrentFloor != null && !NewFloor.Equals(CurrentFloor);
        #endregion

        #region Constructors
        public FloorEditorViewModel(DesignViewModel designVM, IDialogService dialogService)
        {
            Debug.Assert(designVM != null);
            Debug.Assert(dialogService != null);

            _designVM = designVM;
            _dialogService = dialogService;

            // Stays subscribed until Dispose removes the handler. Until then, the design view
            // model's event holds a reference to this instance and keeps rebuilding its copies.
            _designVM.PropertyChanged += _DesignVM_PropertyChanged;

            AddBuilding = new RelayCommand(_AddBuilding);
            RemoveBuilding = new RelayCommand(_RemoveBuilding, () => CurrentBuilding != null);
            ApplyBuilding = new RelayCommand(_ApplyBuilding, _ApplyBuilding_CanExecute);
            // Applies only when there is something to apply, then closes either way, so the button
            // also works as a plain close.
            ApplyBuildingAndClose = new RelayCommand(() =>
            {
                if (_ApplyBuilding_CanExecute())
                    _ApplyBuilding();
                CloseWindow();
            });
            // A floor can only be added while a building is selected.
            AddFloor = new RelayCommand(_AddFloor, () => CurrentBuilding != null);
            RemoveFloor = new RelayCommand(_RemoveFloor, () => CurrentFloor != null);
            // The view picks the image and writes it into NewFloor, so the choice takes effect
            // only when ApplyFloor copies it onto the current floor.
            SelectBackgroundImage = new RelayCommand(() => RequestSelectBackgroundImage?.Invoke(this, EventArgs.Empty), () => NewFloor != null);
            // Clearing also edits only the copy. The null-conditional keeps the command disabled
            // while no floor is selected.
            ClearBackgroundImage = new RelayCommand(() => NewFloor.BackgroundImage = null, () => NewFloor?.BackgroundImage != null);
            ApplyFloor = new RelayCommand(_ApplyFloor, _ApplyFloor_CanExecute);
            ApplyFloorAndClose = new RelayCommand(() =>
            {
                if (_ApplyFloor_CanExecute())
                    _ApplyFloor();
                CloseWindow();
            });

            // Builds the first copies from the selection present when the dialog opens, because no
            // change event has fired yet.
            RefreshBuilding();
            RefreshFloor();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A new current building or floor gets a fresh copy to edit.
        /// </summary>
        private void _DesignVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DesignViewModel.CurrentBuilding):
                    OnPropertyChanged(nameof(CurrentBuilding));
                    // The floor list depends on the current building, so its bindings are told to
                    // refresh too.
                    OnPropertyChanged(nameof(FilteredFloors));
                    RefreshBuilding();
                    break;
                case nameof(DesignViewModel.CurrentFloor):
                    OnPropertyChanged(nameof(CurrentFloor));
                    RefreshFloor();
                    break;
            }
        }

        /// <summary>
        /// Replaces any unapplied building edits with a fresh copy of the selection, or with null
        /// when none is selected, which disables ApplyBuilding.
        /// </summary>
        private void RefreshBuilding() => NewBuilding = (CurrentBuilding != null) ? new BuildingViewModel(CurrentBuilding) : null;

        /// <summary>
        /// A null copy disables ApplyFloor and both background image commands until a floor is
        /// selected.
        /// </summary>
        private void RefreshFloor() => NewFloor = (CurrentFloor != null) ? new FloorViewModel(CurrentFloor) : null;

        /// <summary>
        /// The design view model outlives the dialog scope that disposes this one.
        /// </summary>
        public void Dispose() => _designVM.PropertyChanged -= _DesignVM_PropertyChanged;
        #endregion
    }
}
