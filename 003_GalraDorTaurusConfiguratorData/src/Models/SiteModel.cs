/*
 * Holds the descriptive record of one site: its identifiers, name and description, creation and
 * last modification times in UTC, and creator and maintainer contact fields. New sites start from
 * localized defaults. Copies are made field by field through CopyTo, which the copy constructor
 * also uses. Equality compares the identity and the descriptive fields.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class SiteModel : ITrackableModel<SiteModel>, IEquatable<SiteModel>
    {
        //--------------------------------------------------------------------------------------------------------------------------------------
        private static readonly string DEFAULT_NAME = GettextHelper.Catalog.GetString("New site");
        private static string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New site");

        //--------------------------------------------------------------------------------------------------------------------------------------
        private const string DEFAULT_CREATOR_NAME = null;
        private const string DEFAULT_CREATOR_CONTACTS = null;

        //--------------------------------------------------------------------------------------------------------------------------------------
        private const string DEFAULT_MANTAINER_NAME = null;
        private const string DEFAULT_MANTAINER_CONTACTS = null;

        //--------------------------------------------------------------------------------------------------------------------------------------
        public int SiteID { get; private set; }
        public Guid? GUID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime CreationDateTime { get; set; }
        public DateTime LastModificationDateTime { get; set; }
        public string CreatorName { get; set; }
        public string CreatorContacts { get; set; }
        public string MantainerName { get; set; }
        public string MantainerContacts { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------------
        public SiteModel(int siteID)
        {
            SiteID = siteID;
            GUID = null;
            Name = DEFAULT_NAME;
            Description = DEFAULT_DESCRIPTION;
            // One timestamp is read once and used for both dates, so a new site's creation and
            // last modification times are exactly equal.
            DateTime dateTime = DateTime.UtcNow;
            CreationDateTime = dateTime;
            LastModificationDateTime = dateTime;
            CreatorName = DEFAULT_CREATOR_NAME;
            CreatorContacts = DEFAULT_CREATOR_CONTACTS;
            MantainerName = DEFAULT_MANTAINER_NAME;
            MantainerContacts = DEFAULT_MANTAINER_CONTACTS;
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public SiteModel(SiteModel source)
        {
            Debug.Assert(source != null);

            // Because CopyTo copies every property, including SiteID and GUID, the copy starts as
            // an exact duplicate.
            source.CopyTo(this);
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public void OverwriteSiteID(int siteID) => SiteID = siteID;
        //--------------------------------------------------------------------------------------------------------------------------------------
        public void CopyTo(SiteModel target)
        {
            Debug.Assert(target != null);

            target.SiteID = SiteID;
            target.GUID = GUID;
            target.Name = Name;
            target.Description = Description;
            target.CreationDateTime = CreationDateTime;
            target.LastModificationDateTime = LastModificationDateTime;
            target.CreatorName = CreatorName;
            target.CreatorContacts = CreatorContacts;
            target.MantainerName = MantainerName;
            target.MantainerContacts = MantainerContacts;
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
        public bool Equals(SiteModel other)
        {
            // In a release build the assert is gone, and a null argument throws
            // NullReferenceException at the first member access.
            Debug.Assert(other != null);

            // GUID and LastModificationDateTime are not compared, so two sites that differ only in
            // those values are equal. The static String.Equals treats two null strings as equal,
            // and the DateTime comparison checks ticks only, not Kind.
            return SiteID == other.SiteID
                && String.Equals(Name, other.Name)
                && String.Equals(Description, other.Description)
                && CreationDateTime == other.CreationDateTime
                && String.Equals(CreatorName, other.CreatorName)
                && String.Equals(CreatorContacts, other.CreatorContacts)
                && String.Equals(MantainerName, other.MantainerName)
                && String.Equals(MantainerContacts, other.MantainerContacts);
        }
        //--------------------------------------------------------------------------------------------------------------------------------------
    }
}
