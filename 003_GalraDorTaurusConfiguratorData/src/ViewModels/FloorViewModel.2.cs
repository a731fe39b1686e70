/*
 * Wraps one FloorModel for binding. The building ID, description, background image and scale
 * factor are read from and written to the model, and PropertyChanged is raised only on an actual
 * change. Equality compares the models alone and ignores Site. Clone, the copy constructor and
 * CopyTo keep the site reference shared while each instance works on its own model. CopyTo and
 * OverwriteModelProperties both end with one empty-name notification, which tells listeners that
 * every property may have changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	public class FloorViewModel : ObservableObject, ITrackableViewModel<FloorViewModel>, IEquatable<FloorViewModel>
	{
		/// <summary>
		/// Gets the site
		/// </summary>
		public SiteViewModel Site { get; private set; }

		public FloorModel Model { get; private set; }

		public int? BuildingID
		{
			get => this.Model.BuildingID;
			set
			{
				if (this.Model.BuildingID != value)
				{
					this.Model.BuildingID = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the ID of the floor
		/// </summary>
		public int FloorID => this.Model.FloorID;

		public string Description
		{
			get => this.Model.Description;
			set
			{
				if (this.Model.Description != value)
				{
					this.Model.Description = value;
					OnPropertyChanged();
				}
			}
		}

		public byte[] BackgroundImage
		{
			get => this.Model.BackgroundImage;
			set
			{
				// Compares array references, so only a newly assigned byte array counts as a
				// change.
				if (this.Model.BackgroundImage != value)
				{
					this.Model.BackgroundImage = value;
					OnPropertyChanged();
				}
			}
		}

		public double BackgroundImageScaleFactor
		{
			get => this.Model.BackgroundImageScaleFactor;
			set
			{
				if (this.Model.BackgroundImageScaleFactor != value)
				{
					this.Model.BackgroundImageScaleFactor = value;
					OnPropertyChanged();
				}
			}
		}

		#region Constructors
		internal FloorViewModel(SiteViewModel site, FloorModel model)
		{
			Debug.Assert(site != null);
			Debug.Assert(model != null);

			this.Site = site;
			this.Model = model;
		}

		public FloorViewModel(FloorViewModel vm)
		{
			// Just used for the add dialog box
			Debug.Assert(vm != null);

			this.Site = vm.Site;
			this.Model = new FloorModel(vm.Model);
		}
		#endregion

		#region ITrackableViewModel members
		public void CopyTo(FloorViewModel target)
		{
			Debug.Assert(target != null);

			target.Site = this.Site;
			Model.CopyTo(target.Model);

			// Tell them if any property has changed any
			target.OnPropertyChanged(string.Empty);
		}

		public bool Equals(FloorViewModel other)
		{
			Debug.Assert(other != null);

			return this.Model.Equals(other.Model);
		}

		public FloorViewModel Clone()
		{
			// The clone gets its own copy of the model, so edits on it leave the original untouched.
			FloorViewModel newInstance = (FloorViewModel)MemberwiseClone();
			// MemberwiseClone alone would leave both instances sharing one Model. Replacing it
			// first means CopyTo then writes into the clone's own copy.
			newInstance.Model = new FloorModel(this.Model);

			CopyTo(newInstance);

			return newInstance;
		}
		#endregion

		public void OverwriteModelProperties(FloorModel otherModel)
		{
			// The site, floor and building IDs are saved before the copy and restored after it, so
			// only the remaining fields come from otherModel. For example, overwriting floor 3
			// with a model whose FloorID is 7 still leaves FloorID 3.
			var siteID = Model.SiteID;
			var floorID = Model.FloorID;
			var buildingID = Model.BuildingID;

			otherModel.CopyTo(Model);

			Model.SiteID = siteID;
			Model.FloorID = floorID;
			Model.BuildingID = buildingID;

			// Tell them if any property has changed any
			OnPropertyChanged(string.Empty);
		}

	}
}
