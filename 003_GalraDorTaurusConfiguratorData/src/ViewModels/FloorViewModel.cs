/*
 * Editable view model over a floor model within a site, with write-through properties that notify
 * on change. It supports edit tracking: the copy constructor builds a separate model, CopyTo
 * pushes edits back, and Equals compares the models. OverwriteModelProperties takes content from
 * another model while keeping this floor's identity keys.
 */
using System;
using System.Diagnostics;
using GalaSoft.MvvmLight;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class FloorViewModel : ObservableObject, ITrackableViewModel<FloorViewModel>, IEquatable<FloorViewModel>
    {
        #region Properties
        public SiteViewModel   Site { get; private set; }
        public FloorModel      Model { get; private set; }
        public int?            BuildingID { get { return Model.BuildingID; } set { if (Model.BuildingID != value) { Model.BuildingID = value; RaisePropertyChanged("BuildingID"); } } }
        public int             FloorID { get { return Model.FloorID; } }
        public string          Description { get { return Model.Description; } set { if (Model.Description != value) { Model.Description =value; RaisePropertyChanged("Description"); } } }
        public byte[]          BackgroundImage { get { return Model.BackgroundImage; } set { if (Model.BackgroundImage != value) { Model.BackgroundImage = value; RaisePropertyChanged("BackgroundImage"); } } }
        public double          BackgroundImageScaleFactor { get { return Model.BackgroundImageScaleFactor; } set { if (Model.BackgroundImageScaleFactor != value) { Model.BackgroundImageScaleFactor = value; RaisePropertyChanged("BackgroundImageScaleFactor"); } } }
        #endregion Properties

        #region Constructors & Destructor
        internal FloorViewModel(SiteViewModel site, FloorModel model)
        {
            Debug.Assert(site != null);
            Debug.Assert(model != null);

            Site = site;
            Model = model;
        }

        /// <summary>
        /// A new model is built from the source model, so property edits on this copy do not reach
        /// the original; the site reference is shared.
        /// </summary>
        public FloorViewModel(FloorViewModel vm)
        {
            Debug.Assert(vm != null);

            Site = vm.Site;
            Model = new FloorModel(vm.Model);            
        }
        #endregion Constructors & Destructor

        #region IEquatable
        /// <summary>
        /// Writes this floor's data into the target's existing model instead of replacing it, then
        /// signals with an empty name that all properties changed.
        /// </summary>
        public void CopyTo(FloorViewModel target)
        {
            Debug.Assert(target != null);

            target.Site = Site;
            Model.CopyTo(target.Model);

            target.RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Only the models are compared; Site is not part of equality, and a null argument is not
        /// supported.
        /// </summary>
        public bool Equals(FloorViewModel other)
        {
            Debug.Assert(other != null);

            return Model.Equals(other.Model);
        }
        #endregion IEquatable

        #region Methods
        /// <summary>
        /// The site, floor and building IDs are saved before the copy and written back after it, so
        /// the floor keeps its place and identity while taking the rest of the other model's data.
        /// otherModel must not be null.
        /// </summary>
        public void OverwriteModelProperties(FloorModel otherModel)
        {
            int siteID = Model.SiteID;
            int floorID = Model.FloorID;
            int? buildingID = Model.BuildingID;
            otherModel.CopyTo(Model);
            Model.OverwriteSiteID(siteID);
            Model.OverwriteFloorID(floorID);
            Model.OverwriteBuildingID(buildingID);
            RaisePropertyChanged(string.Empty);
        }
        #endregion Methods
    }
}
