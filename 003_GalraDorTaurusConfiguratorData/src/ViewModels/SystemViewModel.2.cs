using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Contains information about a system within a specific site.<br />
    /// See the documentation on the <see cref="SystemModel"/> class for more information about system data.
    /// </summary>
    public class SystemViewModel : ObservableObject, ITrackableViewModel<SystemViewModel>, IEquatable<SystemViewModel>
    {
        #region Get/set properties

        /// <summary>
        /// Gets the site with which this object is associated.
        /// </summary>
        public SiteViewModel Site { get; private set; }

        /// <summary>
        /// Gets the underlying model of this instance.
        /// </summary>
        public SystemModel Model { get; private set; }

        /// <summary>
        /// Gets the ID of this system.
        /// </summary>
        public int SystemID => Model.SystemID;

        /// <summary>
        /// Gets or sets the color of the system name displayed in Taurus Configurator (i.e. only for GUI purposes).<br />
        /// This value is stored in the site configuration file in HTML color code format.<br />
        /// Default value: <see cref="SystemModel.COLOR_DEFAULT"/>.
        /// </summary>
        public string Color
        {
            get => Model.Color;
            set
            {
                // Setters in this class do not stamp a modification time, unlike SiteViewModel;
                // only changed values raise notifications.
                if (Model.Color != value)
                {
                    Model.Color = value;
                    OnPropertyChanged(nameof(Color));
                }
            }
        }

        /// <summary>
        /// Gets or sets the system's description (free text).<br />
        /// Maximum length: <see cref="SystemModel.MAX_DESCRIPTION_LENGTH"/> characters.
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
                }
            }
        }

        /// <summary>
        /// Gets or sets the system's code [0-255].<br />
        /// Default value: <see cref="SystemModel.SYSTEM_CODE_DEFAULT"/>.
        /// </summary>
        public byte SystemCode
        {
            get => Model.SystemCode;
            set
            {
                if (Model.SystemCode != value)
                {
                    Model.SystemCode = value;
                    OnPropertyChanged(nameof(SystemCode));
                }
            }
        }

        /// <summary>
        /// Gets or sets the main network board radio channel.
        /// </summary>
        public RadioChannel NetworkChannelA
        {
            get => Model.NetworkChannelA;
            set
            {
                if (Model.NetworkChannelA != value)
                {
                    Model.NetworkChannelA = value;
                    OnPropertyChanged(nameof(NetworkChannelA));
                }
            }
        }

        /// <summary>
        /// Gets or sets the redundant network board radio channel.
        /// </summary>
        public RadioChannel NetworkChannelB
        {
            get => Model.NetworkChannelB;
            set
            {
                if (Model.NetworkChannelB != value)
                {
                    Model.NetworkChannelB = value;
                    OnPropertyChanged(nameof(NetworkChannelB));
                }
            }
        }

        /// <summary>
        /// Gets or sets the external jamming level: jamming events whose level is below this value are ignored (unless jumping to higher levels).<br />
        /// Valid values are in the [-128, -32] range.<br />
        /// Default value: <see cref="SystemModel.EXTERNAL_JAMMING_LEVEL_DEFAULT"/>.
        /// </summary>
        public sbyte ExternalJammingLevel
        {
            get => Model.ExternalJammingLevel;
            set
            {
                if (Model.ExternalJammingLevel != value)
                {
                    Model.ExternalJammingLevel = value;
                    OnPropertyChanged(nameof(ExternalJammingLevel));
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum accepted duration (in seconds) of external jamming events.<br />
        /// Events with a lower duration are ignored (this filter is disabled when the value is 0).<br />
        /// Default value: <see cref="SystemModel.EXTERNAL_JAMMING_DURATION_DEFAULT"/>.
        /// </summary>
        public byte ExternalJammingDuration
        {
            get => Model.ExternalJammingDuration;
            set
            {
                if (Model.ExternalJammingDuration != value)
                {
                    Model.ExternalJammingDuration = value;
                    OnPropertyChanged(nameof(ExternalJammingDuration));
                }
            }
        }

        /// <summary>
        /// Gets or sets the action to take when an external jamming event occurs.
        /// </summary>
        public ExternalJammingAction ExternalJammingAction
        {
            get => Model.ExternalJammingAction;
            set
            {
                if (Model.ExternalJammingAction != value)
                {
                    Model.ExternalJammingAction = value;
                    OnPropertyChanged(nameof(ExternalJammingAction));
                }
            }
        }

        /// <summary>gets or sets the backup channels</summary>
        public RadioChannel? BackupNetworkChannelC
        {
            // This property reads and writes the model's BackupNetworkChannelC.
            get => Model.BackupNetworkChannelC;
            set
            {
                if (Model.BackupNetworkChannelC != value)
                {
                    Model.BackupNetworkChannelC = value;
                    OnPropertyChanged(nameof(BackupNetworkChannelC));
                }
            }
        }

        /// <summary>
        /// Backup network channel D
        /// </summary>
        public RadioChannel? BackupNetworkChannelD
        {
            // A null channel is a valid value here, and comparing null with null counts as no
            // change.
            get => Model.BackupNetworkChannelD;
            set
            {
                if (Model.BackupNetworkChannelD != value)
                {
                    Model.BackupNetworkChannelD = value;
                    OnPropertyChanged(nameof(BackupNetworkChannelD));
                }
            }
        }

        /// <summary>
        /// Backup network channel E
        /// </summary>
        public RadioChannel? BackupNetworkChannelE
        {
            get => Model.BackupNetworkChannelE;
            set
            {
                if (Model.BackupNetworkChannelE != value)
                {
                    Model.BackupNetworkChannelE = value;
                    OnPropertyChanged(nameof(BackupNetworkChannelE));
                }
            }
        }

        /// <summary>
        /// Backup input channel A
        /// </summary>
        public RadioChannel? BackupFieldsChannelC
        {
            get => Model.BackupFieldsChannelC;
            set
            {
                if (Model.BackupFieldsChannelC != value)
                {
                    Model.BackupFieldsChannelC = value;
                    OnPropertyChanged(nameof(BackupFieldsChannelC));
                }
            }
        }

        /// <summary>
        /// Backup input channel B
        /// </summary>
        public RadioChannel? BackupFieldsChannelD
        {
            get => Model.BackupFieldsChannelD;
            set
            {
                if (Model.BackupFieldsChannelD != value)
                {
                    Model.BackupFieldsChannelD = value;
                    OnPropertyChanged(nameof(BackupFieldsChannelD));
                }
            }
        }

        /// <summary>
        /// Backup input channel C
        /// </summary>
        public RadioChannel? BackupFieldsChannelE
        {
            get => Model.BackupFieldsChannelE;
            set
            {
                if (Model.BackupFieldsChannelE != value)
                {
                    Model.BackupFieldsChannelE = value;
                    OnPropertyChanged(nameof(BackupFieldsChannelE));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this system's network needs a discovery
        /// step to be run before taking its final snapshot.
        /// </summary>
        public bool NeedDiscovery
        {
            get => Model.NeedDiscovery;
            set
            {
                if (Model.NeedDiscovery != value)
                {
                    Model.NeedDiscovery = value;
                    OnPropertyChanged(nameof(NeedDiscovery));
                }
            }
        }

        /// <summary>
        /// Gets or sets a simple indicator of how the system was "last edited"
        /// within Taurus Configurator.<br />
        /// While <see cref="SystemModel.Serialize"/> is supposed to serialize all known properties,
        /// different programs (other than Taurus Configurator) can be assumed to prefer different types
        /// of properties. However, since GEA is the preferred choice for loading and storing an existing system
        /// snapshot, this property's value is expected to always be <see cref="SystemEditSource.GEA"/>
        /// after exporting the configuration with Taurus Configurator + reimporting it in Gea. <br />
        /// Consider this property as an indication of whether or not GEA needs to call any special serialization method
        /// (such as <c>ToBase64AntiCloningMode</c>) after modifying the configuration.
        /// </summary>
        public SystemEditSource LastEditSource
        {
            get => Model.LastEditSource;
            set
            {
                if (Model.LastEditSource != value)
                {
                    Model.LastEditSource = value;
                    OnPropertyChanged(nameof(LastEditSource));
                }
            }
        }

        /// <summary>
        /// Gets or sets the commissioning password to be assigned to the display and the wireless system.
        /// </summary>
        public ushort PasswordView
        {
            get => Model.PasswordView;
            set
            {
                if (Model.PasswordView != value)
                {
                    Model.PasswordView = value;
                    OnPropertyChanged(nameof(PasswordView));
                }
            }
        }

        /// <summary>
        /// Gets or sets the configuration password to be assigned to the display and the wireless system.
        /// </summary>
        public ushort PasswordEdit
        {
            get => Model.PasswordEdit;
            set
            {
                if (Model.PasswordEdit != value)
                {
                    Model.PasswordEdit = value;
                    OnPropertyChanged(nameof(PasswordEdit));
                }
            }
        }

        /// <summary>
        /// Gets or sets the last known checksum of the compiled configuration file.
        /// </summary>
        public uint? LastChecksum
        {
            get => Model.LastChecksum;
            set
            {
                // Null and a stored checksum compare as different, so clearing the checksum raises
                // a notification.
                if (Model.LastChecksum != value)
                {
                    Model.LastChecksum = value;
                    OnPropertyChanged(nameof(LastChecksum));
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemViewModel"/> class.
        /// </summary>
        /// <param name="site">The site with which this instance should be associated.</param>
        /// <param name="model">The system model on top of which this instance should operate.</param>
        internal SystemViewModel(SiteViewModel site, SystemModel model)
        {
            Debug.Assert(site != null);
            Debug.Assert(model != null);

            Site = site;
            Model = model;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemViewModel"/> class.
        /// </summary>
        /// <param name="source">The object to clone.</param>
        public SystemViewModel(SystemViewModel source)
        {
            Debug.Assert(source != null);

            // The copy shares the same site view model with the source; only the model is
            // duplicated.
            Site = source.Site;
            Model = new SystemModel(source.Model);
        }

        /// <summary>
        /// Copies the contents of this instance to another one, overwriting its existing
        /// contents.
        /// </summary>
        /// <param name="target">The target instance on which to copy this one.</param>
        public void CopyTo(SystemViewModel target)
        {
            Debug.Assert(target != null);

            // CopyTo also moves the target to this system's site.
            target.Site = Site;
            Model.CopyTo(target.Model);

            target.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Checks for equalness between this instance and another one.<br />
        /// When the instance being passed is null, this method is supposed to return false
        /// (a non-null instance is not equal to a null reference).<br />
        /// Note that this method does not perform reference equalness checks: the understanding
        /// is that two different instances holding the same values are equal.
        /// </summary>
        /// <param name="other">The instance to compare.</param>
        /// <returns>True when the two instances' <see cref="SystemModel"/> part are equal
        /// (i.e. they're logically equal), false otherwise.</returns>
        public bool Equals(SystemViewModel other)
        {
            if (other is null) return false;

            return Model.Equals(other.Model);
        }

        /// <summary>
        /// Creates a cloned instance of this instance.
        /// </summary>
        /// <returns>A new <see cref="SystemViewModel"/> instance, with all
        /// properties equal to this instance's ones.</returns>
        public SystemViewModel Clone()
        {
            // By default, the MemberwiseClone method is supposed to perform a shallow copy.
            // However, we need a deep copy of our members, so we'll just use it to have a new instance and
            // then we'll populate it based on our current state.
            var clone = (SystemViewModel)MemberwiseClone();
            // The memberwise clone gets its own Model, so CopyTo writes into that separate model.
            clone.Model = new SystemModel(Model);
            CopyTo(clone);

            return clone;
        }

        /// <summary>
        /// For systems, model properties overwriting ensures that the
        /// unique internal properties are not overwritten or lost (i.e.: site id and system id).
        /// </summary>
        /// <param name="otherModel">The non-null model whose properties we shall mirror.</param>
        public void OverwriteModelProperties(SystemModel otherModel)
        {
            // Both IDs are kept aside because CopyTo overwrites them; restoring them keeps the
            // system bound to its site and identity.
            var cachedSiteID = Model.SiteID;
            var cachedSystemID = Model.SystemID;

            otherModel.CopyTo(Model);

            Model.SiteID = cachedSiteID;
            Model.SystemID = cachedSystemID;

            // An empty property name tells bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }
        #endregion
    }
}
