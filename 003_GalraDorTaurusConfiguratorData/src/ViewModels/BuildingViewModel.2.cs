/*
 * Wraps a building model for data binding and ties it to the site view model it belongs to.
 * Property writes go straight into the model, so the model is the state this view model shares
 * with its owners. Copies and clones get a model of their own. CopyTo moves data into an existing
 * target and tells the target's bindings to refresh everything. Equality compares only the models.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class BuildingViewModel : ObservableObject, ITrackableViewModel<BuildingViewModel>, IEquatable<BuildingViewModel>
    {
        public SiteViewModel Site { get; private set; }
        public BuildingModel Model { get; private set; }

        public int BuildingID {
            get => Model.BuildingID;
        }

        public string Description {
            get => Model.Description;
            set {
                // The text is written and announced only when it really changes, so setting the
                // same text raises no PropertyChanged.
                if (Model.Description != value)
                {
                    Model.Description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        internal BuildingViewModel(SiteViewModel site, BuildingModel model)
        {
            Debug.Assert(site != null);
            Debug.Assert(model != null);
            Site = site;
            Model = model;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public BuildingViewModel(BuildingViewModel vm)
        {
            Debug.Assert(vm != null);

            Site = vm.Site;
            // The site is shared with the source but the model is copied, so edits to the copy
            // never reach the source.
            Model = new BuildingModel(vm.Model);
        }

        public void CopyTo(BuildingViewModel target)
        {
            Debug.Assert(target != null);
            target.Site = Site;
            Model.CopyTo(target.Model);
            // An empty property name tells listeners that all properties of the target may have
            // changed.
            target.OnPropertyChanged(string.Empty);
        }

        public bool Equals(BuildingViewModel? other)
        {
            // A null argument is never equal to the current instance.
            if (other is null)
            {
                return false;
            }

            Debug.Assert(other != null);

            return Model.Equals(other.Model);
        }

        public void OverwriteModelProperties(BuildingModel otherModel)
        {
            // The site and building IDs are saved before the copy and written back after it, so
            // the building keeps its identity and takes only the other model's data.
            int systemID = Model.SiteID;
            int buildingID = Model.BuildingID;
            otherModel.CopyTo(Model);
            Model.SiteID = systemID;
            Model.BuildingID = buildingID;
            OnPropertyChanged(nameof(OverwriteModelProperties));
        }

        public BuildingViewModel Clone()
        {
            // MemberwiseClone alone would share the model, so the clone gets its own model and
            // CopyTo then copies the model data into the clone's model.
            var clone = (BuildingViewModel)MemberwiseClone();
            clone.Model = new BuildingModel(Model);
            CopyTo(clone);
            return clone;
        }
    }
}
