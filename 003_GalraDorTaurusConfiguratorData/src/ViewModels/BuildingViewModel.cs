/*
 * Wraps a building model for data binding and keeps a link to the site that owns the building. The
 * Description setter writes through to the model and raises a change notification only when the
 * text actually differs. The copy constructor and CopyTo let an editor work on a detached copy and
 * write it back afterwards. OverwriteModelProperties pulls in another model's data while keeping
 * this building's own site and building IDs.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// Represents a single Site ViewModel containing information about a building
	/// </summary>
	public class BuildingViewModel : ObservableObject, ITrackableViewModel<BuildingViewModel>, IEquatable<BuildingViewModel>
	{
		/// <summary>
		/// The site containing the building this ViewModel represents
		/// </summary>
		public SiteViewModel Site
		{
			get;
			private set;
		}

		/// <summary>
		/// The building model this ViewModel represents
		/// </summary>
		public BuildingModel Model
		{
			get;
			private set;
		}

		/// <summary>
		/// The ID of the building this ViewModel represents
		/// </summary>
		public Int32 BuildingID => Model.BuildingID;

		/// <summary>
		/// The description of the building this ViewModel represents
		/// </summary>
		public String Description
		{
			get
			{
				return Model.Description;
			}
			set
			{
				if (Model.Description != value)
				{
					Model.Description = value;
					RaisePropertyChanged(nameof(Description));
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
		/// Creates an exact copy of a BuildingViewModel
		/// </summary>
		/// <param name="vm">The ViewModel of which a copy should made</param>
		public BuildingViewModel(BuildingViewModel vm)
		{
			Debug.Assert(vm != null);

			// The copy shares the same Site instance but gets its own BuildingModel, so editing
			// the copy's Description leaves the source model untouched until CopyTo writes it
			// back.
			Site = vm.Site;
			Model = new BuildingModel(vm.Model);
		}

		/// <summary>
		/// Updates this ViewModel by overwriting all data with the data of a source ViewModel, other than the identifying data
		/// </summary>
		/// <param name="target">The target ViewModel which should be updated by overwriting all data with this ViewModel, other than the identifying data</param>
		public void CopyTo(BuildingViewModel target)
		{
			Debug.Assert(target != null);

			target.Site = this.Site;

			Model.CopyTo(target.Model);
			
			// An empty property name tells bindings that every property may have changed, so
			// Description, BuildingID and Site are all re-read at once.
			target.RaisePropertyChanged(String.Empty); //Also update Site
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		public bool Equals(BuildingViewModel other)
		{
			Debug.Assert(other != null);
			// Two ViewModels count as equal when their models are equal, whatever Site they point
			// to.
			return this.Model.Equals(other.Model);
		}

		/// <summary>
		/// Updates the ViewModel and its Model with the data of the given other Model, other than the identifying data
		/// </summary>
		/// <param name="otherModel">The other Model with the data that should be copied into this ViewModel's Model</param>
		public void OverwriteModelProperties(BuildingModel otherModel)
		{
			// The IDs are saved first and written back after CopyTo, so the model keeps its own
			// site and building identity whatever CopyTo copies.
			Int32 siteID = this.Model.SiteID;
			Int32 buildingID = this.Model.BuildingID;

			otherModel.CopyTo(this.Model);

			this.Model.OverwriteSiteID(siteID);
			this.Model.OverwriteBuildingID(buildingID);

			RaisePropertyChanged(nameof(OverwriteModelProperties));
		}
	}
}
