using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Contains information about a site.<br />
    /// See the documentation on the <see cref="SiteModel"/> class for more information about site data.
    /// </summary>
    public class SiteViewModel : ObservableObject, ITrackableViewModel<SiteViewModel>, IEquatable<SiteViewModel>
    {
        #region Get/set properties

        /// <summary>
        /// Gets the underlying model of this instance.
        /// </summary>
        public SiteModel Model { get; private set; }

        /// <summary>
        /// Gets the ID of this site.
        /// </summary>
        public int SiteID => Model.SiteID;

        /// <summary>
        /// Gets or sets the site name, as it appears in the configurator.<br />
        /// This name is also referenced by the systems configured in Gea, and by
        /// the BIM model of the building when it's used.
        /// </summary>
        public string Name
        {
            get => Model.Name;
            set
            {
                // Assigning an equal value raises no notification and leaves the modification time
                // untouched.
                if (Model.Name != value)
                {
                    Model.Name = value;
                    OnPropertyChanged(nameof(Name));

                    // Every real edit of a tracked field stamps the modification time in UTC,
                    // which in turn raises its own change notification.
                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets or sets the site's description (free text).
        /// </summary>
        public string Description
        {
            get => Model.Description;
            set
            {
                if (Model.Description != value)
                {
                    Model.Description = value;
                    OnPropertyChanged(nameof(Description));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets the date and time (UTC) of creation of the configuration.<br />
        /// This value is not modified by the configurator.
        /// </summary>
        public DateTime CreationDateTime
        {
            get => Model.CreationDateTime;
            private set
            {
                // The setter is private, yet a change here also moves LastModificationDateTime, so
                // creation and modification time never stay equal after it is set.
                if (Model.CreationDateTime != value)
                {
                    Model.CreationDateTime = value;
                    OnPropertyChanged(nameof(CreationDateTime));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets or sets the date of the last performed modification of the configuration (UTC).<br />
        /// Automatically set by the configurator, whenever an update is done to the configuration file.
        /// </summary>
        public DateTime LastModificationDateTime
        {
            get => Model.LastModificationDateTime;
            set
            {
                // This setter does not stamp itself, so the other setters can update it without
                // recursion.
                if (Model.LastModificationDateTime != value)
                {
                    Model.LastModificationDateTime = value;
                    OnPropertyChanged(nameof(LastModificationDateTime));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the person who created the configuration (i.e. the original installer).
        /// </summary>
        public string CreatorName
        {
            get => Model.CreatorName;
            set
            {
                if (Model.CreatorName != value)
                {
                    Model.CreatorName = value;
                    OnPropertyChanged(nameof(CreatorName));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets or sets the email or phone number of the person who created the configuration
        /// (i.e. the original installer).
        /// </summary>
        public string CreatorContacts
        {
            get => Model.CreatorContacts;
            set
            {
                if (Model.CreatorContacts != value)
                {
                    Model.CreatorContacts = value;
                    OnPropertyChanged(nameof(CreatorContacts));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the person(s) who maintains (i.e. extends) this configuration.
        /// </summary>
        public string MantainerName
        {
            get => Model.MantainerName;
            set
            {
                if (Model.MantainerName != value)
                {
                    Model.MantainerName = value;
                    OnPropertyChanged(nameof(MantainerName));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets or sets the email or phone number of the person(s) who maintains (i.e. extends) this configuration.
        /// </summary>
        public string MantainerContacts
        {
            get => Model.MantainerContacts;
            set
            {
                if (Model.MantainerContacts != value)
                {
                    Model.MantainerContacts = value;
                    OnPropertyChanged(nameof(MantainerContacts));

                    LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Gets the unique-per-host ID of this site.
        /// </summary>
        public Guid? GUID => Model.GUID;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteViewModel"/> class.
        /// </summary>
        /// <param name="model">The site model on top of which this instance should operate.</param>
        internal SiteViewModel(SiteModel model)
        {
            Debug.Assert(model != null);

            Model = model;
        }

        /// <summary>
        /// If the original model specifies a valid <see cref="Guid"/>, it gets cloned;
        /// otherwise a new <see cref="Guid"/> is assigned to this instance's model.<br />
        /// Other view-model's properties are mirrored in this instance, if so required.
        /// </summary>
        /// <param name="vm">The view-model to clone.</param>
        public SiteViewModel(SiteViewModel vm)
        {
            Debug.Assert(vm != null);

            // The clone gets its own model built from the source, so later edits to either view
            // model do not reach the other's model.
            Model = new SiteModel(vm.Model);
        }

        /// <summary>
        /// Copies the contents of this instance to another one, overwriting its existing
        /// contents. <br />
        /// Other view-model's properties are mirrored in the target instance, if so required.
        /// </summary>
        /// <param name="target">The target instance on which to copy this one.</param>
        public void CopyTo(SiteViewModel target)
        {
            Debug.Assert(target != null);

            // The target keeps its own model instance and only its values are overwritten.
            Model.CopyTo(target.Model);
            // An empty property name tells bindings that every property of the target may have
            // changed.
            target.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Checks for equalness between this instance and another one.<br />
        /// When the instance being passed is null, this method is suppothed to return false
        /// (a non-null instance is not equal to a null reference).<br />
        /// Note that this method does not perform reference equalness checks: the understanding
        /// is that two different instances holding the same values are equal.
        /// </summary>
        /// <param name="other">The instance to compare.</param>
        /// <returns>True when the two instances describe the same configuration
        /// (i.e. they're logically equal), false otherwise.</returns>
        public bool Equals(SiteViewModel other)
        {
            // A null other is never equal to this instance.
            if (other == null)
            {
                return false;
            }

            // Equality is by model values only, not by reference.
            return Model.Equals(other.Model);
        }

        /// <summary>
        /// Creates a cloned instance of this instance.<br />
        /// Other view-model's properties are mirrored in this instance, if so required.
        /// </summary>
        /// <returns>A new <see cref="SiteViewModel"/> instance, with all
        /// properties equal to this instance's ones.</returns>
        public SiteViewModel Clone()
        {
            // By default, the MemberwiseClone method is supposed to perform a shallow copy.
            // However, we need a deep copy of our members, so we'll just use it to have a new instance and
            // then we'll populate it based on our current state.
            var clone = (SiteViewModel)MemberwiseClone();
            // The memberwise clone gets its own model, so CopyTo writes into a separate one.
            clone.Model = new SiteModel(Model);
            CopyTo(clone);

            return clone;
        }

        /// <summary>
        /// For sites, model properties overwriting ensures that the
        /// unique internal properties are not overwritten or lost (i.e.: id).
        /// </summary>
        /// <param name="otherModel">The non-null model whose properties we shall mirror.</param>
        public void OverwriteModelProperties(SiteModel otherModel)
        {
            // The site ID is kept aside because CopyTo overwrites it; restoring it afterwards
            // keeps this site's identity while taking all other values.
            var cachedID = Model.SiteID;

            otherModel.CopyTo(Model);

            Model.SiteID = cachedID;

            // An empty property name tells bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }
        #endregion
    }
}
