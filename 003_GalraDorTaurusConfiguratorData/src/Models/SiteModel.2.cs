/*
 * Holds the descriptive record of a site: IDs, name, description, timestamps, and optional creator
 * and maintainer contacts. A new site gets a localized default name and description, and its
 * creation and last-modification times are the same UTC instant. CopyTo is the one place that
 * transfers every property, and both the copy constructor and Clone rely on it, so a new property
 * must be added there to survive copies.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System;
using System.Collections.Generic;
using System.Text;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class SiteModel : ITrackableModel<SiteModel>, IEquatable<SiteModel>
    {
        /// <summary>
        /// With these null defaults, a new site has no creator or maintainer information until one
        /// is set.
        /// </summary>
        private const string DEFAULT_CREATOR_NAME = null;
        private const string DEFAULT_CREATOR_CONTACTS = null;
        private const string DEFAULT_MANTAINER_NAME = null;
        private const string DEFAULT_MANTAINER_CONTACTS = null;

        /// <summary>
        /// Both defaults are translated through the gettext catalog once, during static
        /// initialization, so they keep the text of that moment.
        /// </summary>
        private static readonly string DEFAULT_NAME = GettextHelper.Catalog.GetString("New site");
        private static string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New site");

        #region Properties

        public int SiteID { get; set; }

        public Guid? GUID { get; set; }

        public string Name { get; set;  }

        public string Description { get; set;  }

        public DateTime CreationDateTime { get; set; }

        public DateTime LastModificationDateTime { get; set; }

        /// <summary>
        /// Gets the user name. This name is used to identify the creator of the site. This property can be empty.
        /// </summary>
        public string CreatorName { get; set; }

        /// <summary>
        /// Gets the creator contact information (phone, email, etc). This property can be empty.
        /// </summary>
        public string CreatorContacts { get; set; }

        /// <summary>
        /// Gets the mantainer name. This property can be empty.
        /// </summary>
        public string MantainerName { get; set; }

        /// <summary>
        /// Gets the mantainer contact information (phone, email, etc). This property can be empty.
        /// </summary>
        public string MantainerContacts { get; set; }

        #endregion

        public SiteModel()
        {
            SiteID = 0;
            GUID = null;
            Name = DEFAULT_NAME;
            Description = DEFAULT_DESCRIPTION;

            // Reading the clock once keeps the creation and modification times identical on a new
            // site.
            DateTime now = DateTime.UtcNow;
            CreationDateTime = now;
            LastModificationDateTime = now;

            CreatorName = DEFAULT_CREATOR_NAME;
            CreatorContacts = DEFAULT_CREATOR_CONTACTS;
            MantainerName = DEFAULT_MANTAINER_NAME;
            MantainerContacts = DEFAULT_MANTAINER_CONTACTS;
        }

        /// <summary>
        /// Runs the default constructor first, so only SiteID differs from a new site.
        /// </summary>
        public SiteModel(int siteID) : this()
        {
            SiteID = siteID;
        }

        /// <summary>
        /// Skips the default constructor and takes every property from the source through CopyTo,
        /// so the source must not be null.
        /// </summary>
        public SiteModel(SiteModel source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            source.CopyTo(this);
        }

        public void CopyTo(SiteModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);
            target.SiteID = SiteID;
            target.GUID = GUID;
            target.Name = Name;
            target.Description = Description;
            target.CreationDateTime = CreationDateTime;
            target.LastModificationDateTime = LastModificationDateTime;
            target.CreatorName = CreatorName;
            target.CreatorContacts= CreatorContacts;
            target.MantainerName = MantainerName;
            target.MantainerContacts = MantainerContacts;
        }

        /// <summary>
        /// Compares ID, texts, creation time and contacts. GUID and LastModificationDateTime are
        /// left out, so two sites that differ only in those are equal. other must not be null: the
        /// assert fires only in debug builds, and otherwise a null argument throws on the first
        /// member access.
        /// </summary>
        public bool Equals(SiteModel other)
        {
            System.Diagnostics.Debug.Assert(other != null);

            return SiteID == other.SiteID &&
                string.Equals(Name, other.Name) &&
                string.Equals(Description, other.Description) &&
                CreationDateTime == other.CreationDateTime &&
                string.Equals(CreatorName, other.CreatorName) &&
                string.Equals(CreatorContacts, other.CreatorContacts) &&
                string.Equals(MantainerName, other.MantainerName) &&
                string.Equals(MantainerContacts, other.MantainerContacts);
        }

        /// <summary>
        /// Returns a new SiteModel whose properties all match this one's.
        /// </summary>
        public SiteModel Clone()
        {
            var target = (SiteModel)this.MemberwiseClone();
            CopyTo(target);
            return target;
        }
    }
}
