/*
 * Wraps one SystemModel as a bindable set of system settings. Each property reads straight from
 * the model; on a real change it writes back and raises PropertyChanged for that one name. The
 * only state held here is the Site and Model references, so every view model built over the same
 * SystemModel sees the same values at once. Copies come either from the copy constructor (new
 * model) or from CopyTo (the target's existing model). Equals compares model contents only, and
 * OverwriteModelProperties refreshes the wrapped model in place from another model while keeping
 * its IDs.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// ObservableObject supplies the RaisePropertyChanged used by every setter. The copy
    /// constructor, CopyTo and Equals each work against another SystemViewModel.
    /// </summary>
    public class SystemViewModel : ObservableObject, ITrackableViewModel<SystemViewModel>, IEquatable<SystemViewModel>
    {
        public SiteViewModel Site { get; private set; }
        /// <summary>
        /// The reference is set only in the constructors. CopyTo and OverwriteModelProperties
        /// overwrite the model's contents rather than replace it.
        /// </summary>
        public SystemModel Model { get; private set; }

        /// <summary>
        /// There is no setter. OverwriteModelProperties restores this ID after copying another
        /// model over it.
        /// </summary>
        public int SystemID => Model.SystemID;

        public string Color
        {
            get { return Model.Color; }
            set
            {
                // Every setter here follows this compare-then-notify pattern. For example, setting
                // Color to a new string equal to the current "red" compares equal by value, so
                // nothing is assigned or announced.
                if (Model.Color != value)
                {
                    Model.Color = value;
                    RaisePropertyChanged(nameof(Color));
                }
            }
        }

        public string Description
        {
            get { return Model.Description; }
            set
            {
                if (Model.Description != value)
                {
                    Model.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public byte SystemCode
        {
            get { return Model.SystemCode; }
            set
            {
                if (Model.SystemCode != value)
                {
                    Model.SystemCode = value;
                    RaisePropertyChanged(nameof(SystemCode));
                }
            }
        }

        public RadioChannel NetworkChannelA
        {
            get { return Model.NetworkChannelA; }
            set
            {
                if (Model.NetworkChannelA != value)
                {
                    Model.NetworkChannelA = value;
                    RaisePropertyChanged(nameof(NetworkChannelA));
                }
            }
        }

        public RadioChannel NetworkChannelB
        {
            get { return Model.NetworkChannelB; }
            set
            {
                if (Model.NetworkChannelB != value)
                {
                    Model.NetworkChannelB = value;
                    RaisePropertyChanged(nameof(NetworkChannelB));
                }
            }
        }

        /// <summary>
        /// This is a signed byte, so the level ranges from -128 to 127.
        /// </summary>
        public sbyte ExternalJammingLevel
        {
            get { return Model.ExternalJammingLevel; }
            set
            {
                if (Model.ExternalJammingLevel != value)
                {
                    Model.ExternalJammingLevel = value;
                    RaisePropertyChanged(nameof(ExternalJammingLevel));
                }
            }
        }

        public byte ExternalJammingDuration
        {
            get { return Model.ExternalJammingDuration; }
            set
            {
                if (Model.ExternalJammingDuration != value)
                {
                    Model.ExternalJammingDuration = value;
                    RaisePropertyChanged(nameof(ExternalJammingDuration));
                }
            }
        }

        public ExternalJammingAction ExternalJammingAction
        {
            get { return Model.ExternalJammingAction; }
            set
            {
                if (Model.ExternalJammingAction != value)
                {
                    Model.ExternalJammingAction = value;
                    RaisePropertyChanged(nameof(ExternalJammingAction));
                }
            }
        }

        public RadioChannel? BackupNetworkChannelC
        {
            get { return Model.BackupNetworkChannelC; }
            set
            {
                // Nullable channels compare with lifted !=, so a change from a channel to null, or
                // from null to a channel, raises the notification; null to null does not.
                if (Model.BackupNetworkChannelC != value)
                {
                    Model.BackupNetworkChannelC = value;
                    RaisePropertyChanged(nameof(BackupNetworkChannelC));
                }
            }
        }

        public RadioChannel? BackupNetworkChannelD
        {
            get { return Model.BackupNetworkChannelD; }
            set
            {
                if (Model.BackupNetworkChannelD != value)
                {
                    Model.BackupNetworkChannelD = value;
                    RaisePropertyChanged(nameof(BackupNetworkChannelD));
                }
            }
        }

        public RadioChannel? BackupNetworkChannelE
        {
            get { return Model.BackupNetworkChannelE; }
            set
            {
                if (Model.BackupNetworkChannelE != value)
                {
                    Model.BackupNetworkChannelE = value;
                    RaisePropertyChanged(nameof(BackupNetworkChannelE));
                }
            }
        }


        public RadioChannel? BackupFieldsChannelC
        {
            get { return Model.BackupFieldsChannelC; }
            set
            {
                if (Model.BackupFieldsChannelC != value)
                {
                    Model.BackupFieldsChannelC = value;
                    RaisePropertyChanged(nameof(BackupFieldsChannelC));
                }
            }
        }

        public RadioChannel? BackupFieldsChannelD
        {
            get { return Model.BackupFieldsChannelD; }
            set
            {
                if (Model.BackupFieldsChannelD != value)
                {
                    Model.BackupFieldsChannelD = value;
                    RaisePropertyChanged(nameof(BackupFieldsChannelD));
                }
            }
        }

        public RadioChannel? BackupFieldsChannelE
        {
            get { return Model.BackupFieldsChannelE; }
            set
            {
                if (Model.BackupFieldsChannelE != value)
                {
                    Model.BackupFieldsChannelE = value;
                    RaisePropertyChanged(nameof(BackupFieldsChannelE));
                }
            }
        }

        public bool NeedDiscovery
        {
            get { return Model.NeedDiscovery; }
            set
            {
                if (Model.NeedDiscovery != value)
                {
                    Model.NeedDiscovery = value;
                    RaisePropertyChanged(nameof(NeedDiscovery));
                }
            }
        }

        public SystemEditSource LastEditSource
        {
            get { return Model.LastEditSource; }
            set
            {
                if (Model.LastEditSource != value)
                {
                    Model.LastEditSource = value;
                    RaisePropertyChanged(nameof(LastEditSource));
                }
            }
        }

        /// <summary>
        /// Both passwords are 16-bit numbers from 0 to 65535, not text.
        /// </summary>
        public UInt16 PasswordView
        {
            get { return Model.PasswordView; }
            set
            {
                if (Model.PasswordView != value)
                {
                    Model.PasswordView = value;
                    RaisePropertyChanged(nameof(PasswordView));
                }
            }
        }

        public UInt16 PasswordEdit
        {
            get { return Model.PasswordEdit; }
            set
            {
                if (Model.PasswordEdit != value)
                {
                    Model.PasswordEdit = value;
                    RaisePropertyChanged(nameof(PasswordEdit));
                }
            }
        }

        /// <summary>
        /// Null and 0 are different values here, so a change between them is announced.
        /// </summary>
        public UInt32? LastChecksum
        {
            get { return Model.LastChecksum; }
            set
            {
                if (Model.LastChecksum != value)
                {
                    Model.LastChecksum = value;
                    RaisePropertyChanged(nameof(LastChecksum));
                }
            }
        }



        /// <summary>
        /// Wraps the caller's model without copying, so edits made through this view model land in
        /// that same SystemModel. The asserts run only in debug builds.
        /// </summary>
        internal SystemViewModel(SiteViewModel site, SystemModel model)
        {
            Debug.Assert(site != null);
            Debug.Assert(model != null);
            Site = site;
            Model = model;
        }

        /// <summary>
        /// Shares the source's Site but wraps a new SystemModel built from the source's model, not
        /// the same instance.
        /// </summary>
        public SystemViewModel(SystemViewModel source)
        {
            Debug.Assert(source != null);
            Site = source.Site;
            Model = new SystemModel(source.Model);
        }

        /// <summary>
        /// Fills the target's existing model instead of replacing it, so anything already holding
        /// target.Model keeps a live reference. Site is copied as a reference.
        /// </summary>
        public void CopyTo(SystemViewModel target)
        {
            Debug.Assert(target != null);
            target.Site = Site;
            Model.CopyTo(target.Model);
            target.RaisePropertyChanged(string.Empty); //indicate that all properties have changed
        }

        /// <summary>
        /// Site is ignored, so view models on different sites with equal models compare equal. A
        /// null other throws NullReferenceException when its Model is read.
        /// </summary>
        public bool Equals(SystemViewModel other)
        {
            Debug.Assert(other != null);
            return Model.Equals(other.Model);
        }

        public void OverwriteModelProperties(SystemModel otherModel)
        {
            //---------------------------------------------
            // The model cannot be replaced, since every 
            // object has a reference to that property.
            //---------------------------------------------

            Int32 currentSiteID = Model.SiteID;
            // The IDs must be captured before CopyTo replaces them with otherModel's. otherModel
            // must be non-null.
            Int32 currentSystemID = Model.SystemID;

            otherModel.CopyTo(Model);

            // Example: our model has SiteID 1 and SystemID 4, and otherModel has 2 and 7. After
            // CopyTo the model holds 2 and 7; these two calls put back 1 and 4.
            Model.OverwriteSiteID(currentSiteID);
            Model.OverwriteSystemID(currentSystemID);

            // Listeners receive the empty name that CopyTo also uses to mean all properties.
            RaisePropertyChanged(string.Empty);
        }

    }
}
