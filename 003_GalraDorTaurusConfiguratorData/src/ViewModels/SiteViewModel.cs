/*
 * Observable wrapper around an installation site model that exposes its fields for binding and
 * tracks edits. Every editable setter writes through to the model only when the value actually
 * differs. It then raises a change notification for that property and stamps
 * LastModificationDateTime with the current UTC time, which raises its own notification. Copying,
 * comparison and bulk overwrites all go through the model, so the view model keeps no state beyond
 * the model reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class SiteViewModel : ObservableObject,
        ITrackableViewModel<SiteViewModel>,
        IEquatable<SiteViewModel>
    {
        public SiteModel Model { get; private set; }

        public Int32 SiteID
        {
            get { return this.Model.SiteID; }
        }

        public String Name
        {
            get { return this.Model.Name; }
            set
            {
                // Strings compare by value here, so assigning the same text again neither notifies
                // nor updates the timestamp.
                if (this.Model.Name != value)
                {
                    this.Model.Name = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public String Description
        {
            get { return this.Model.Description; }
            set
            {
                if (this.Model.Description != value)
                {
                    this.Model.Description = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public DateTime CreationDateTime
        {
            get { return this.Model.CreationDateTime; }
            // The setter is private, but a change still moves the modification timestamp, just as
            // the public fields do.
            private set
            {
                if (this.Model.CreationDateTime != value)
                {
                    this.Model.CreationDateTime = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public DateTime LastModificationDateTime
        {
            get { return this.Model.LastModificationDateTime; }
            // Unlike the other setters, this one does not restamp itself, so a direct assignment
            // records exactly the value given.
            set
            {
                if (this.Model.LastModificationDateTime != value)
                {
                    this.Model.LastModificationDateTime = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public String CreatorName
        {
            get { return this.Model.CreatorName; }
            set
            {
                if (this.Model.CreatorName != value)
                {
                    this.Model.CreatorName = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public String CreatorContacts
        {
            get { return this.Model.CreatorContacts; }
            set
            {
                if (this.Model.CreatorContacts != value)
                {
                    this.Model.CreatorContacts = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public String MantainerName
        {
            get { return this.Model.MantainerName; }
            set
            {
                if (this.Model.MantainerName != value)
                {
                    this.Model.MantainerName = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public String MantainerContacts
        {
            get { return this.Model.MantainerContacts; }
            set
            {
                if (this.Model.MantainerContacts != value)
                {
                    this.Model.MantainerContacts = value;
                    this.RaisePropertyChanged();
                    this.LastModificationDateTime = DateTime.UtcNow;
                }
            }
        }

        public Guid? GUID
        {
            get { return this.Model.GUID; }
        }
        
        internal SiteViewModel(SiteModel model)
        {
            Debug.Assert(model != null);

            this.Model = model;
        }

        /// <summary>
        /// Copy constructor: wraps a new SiteModel built from the source model instead of sharing
        /// the source's instance, so edits to the copy go to a separate model object.
        /// </summary>
        public SiteViewModel(SiteViewModel vm)
        {
            Debug.Assert(vm != null);

            this.Model = new SiteModel(vm.Model);
        }

        /// <summary>
        /// Writes this site's model into the target's model, bypassing the target's setters. It
        /// then raises a notification with an empty property name, which bindings treat as every
        /// property having changed. No timestamp is stamped by this method itself.
        /// </summary>
        public void CopyTo(SiteViewModel target)
        {
            Debug.Assert(target != null);

            this.Model.CopyTo(target.Model);

            target.RaisePropertyChanged(String.Empty);
        }

        /// <summary>
        /// Equality is the model's equality. The non-null requirement on other is asserted only in
        /// debug builds.
        /// </summary>
        public Boolean Equals(SiteViewModel other)
        {
            Debug.Assert(other != null);

            return this.Model.Equals(other.Model);
        }

        /// <summary>
        /// Takes every field from otherModel but puts the current SiteID back afterwards, so the
        /// site keeps its identity. The copy writes straight into the model, so no per-property
        /// notifications or timestamp updates happen along the way.
        /// </summary>
        public void OverwriteModelProperties(SiteModel otherModel)
        {
            var currentSiteId = Model.SiteID;
            otherModel.CopyTo(Model);
            Model.OverwriteSiteID(currentSiteId);
            RaisePropertyChanged(String.Empty);
        }
    }
}
