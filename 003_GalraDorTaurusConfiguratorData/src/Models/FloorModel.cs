/*
 * FloorModel describes a floor of a site: its IDs, an optional building, a description, and a
 * background image stored as bytes with a scale factor. A new floor gets the localized "New floor"
 * description, no image and a scale of 1.0. The clone constructor and CopyTo copy every property,
 * and Equals compares every property, including the image byte by byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalraDor.TaurusConfigurator.Localization;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class FloorModel : ITrackableModel<FloorModel>, IEquatable<FloorModel>
    {
        /*==================================================*/

        /*constants*/

        private static readonly string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New floor");
        /// <summary>
        /// A const array field can only be null, which means floors start without a background
        /// image.
        /// </summary>
        private const byte[] DEFAULT_BACKGROUND_IMAGE = null;
        private const double DEFAULT_BACKGROUND_IMAGE_SCALE_FACTOR = 1.0;

        /*==================================================*/

        /*adders and subtracks*/

        /// <summary>
        /// Parent ID.
        /// </summary>
        public int SiteID { get; private set; }

        /// <summary>
        /// Floor ID.
        /// </summary>
        public int FloorID { get; private set; }

        /// <summary>
        /// Assigned building ID.
        /// </summary>
        public int? BuildingID { get; set; }

        /// <summary>
        /// GUID.
        /// </summary>
        public Guid? GUID { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Floor background image.
        /// </summary>
        public byte[] BackgroundImage { get; set; }

        /// <summary>
        /// Floor background image scale factor.
        /// </summary>
        public double BackgroundImageScaleFactor { get; set; }

        /*==================================================*/

        /*constructors*/

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="siteID">The parent ID.</param>
        /// <param name="floorID">The floor ID.</param>
        /// <param name="buildingID">The assigned building ID, if applicable.</param>
        public FloorModel(int siteID, int floorID, int? buildingID = null)
        {
            this.SiteID = siteID;
            this.FloorID = floorID;
            this.GUID = null;
            this.BuildingID = buildingID;
            this.Description = DEFAULT_DESCRIPTION;
            this.BackgroundImage = DEFAULT_BACKGROUND_IMAGE;
            this.BackgroundImageScaleFactor = DEFAULT_BACKGROUND_IMAGE_SCALE_FACTOR;
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        public FloorModel(FloorModel source)
        {
            // The main constructor does not run here. Every property is set by CopyTo.
            System.Diagnostics.Debug.Assert(source != null);

            source.CopyTo(this);
        }

        /*==================================================*/

        /*methods*/

        public void OverwriteSiteID(int siteID) => this.SiteID = siteID;

        public void OverwriteFloorID(int floorID) => this.FloorID = floorID;

        public void OverwriteBuildingID(int? buildingID) => this.BuildingID = buildingID;

        public void CopyTo(FloorModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            target.SiteID = this.SiteID;
            target.FloorID = this.FloorID;
            target.GUID = this.GUID;
            target.BuildingID = this.BuildingID;
            target.Description = this.Description;
            // Only the array reference is copied, so both floors share the same image bytes.
            // Editing those bytes changes both floors, while assigning a new array to one does not
            // affect the other.
            target.BackgroundImage = this.BackgroundImage;
            target.BackgroundImageScaleFactor = this.BackgroundImageScaleFactor;
        }

        public bool Equals(FloorModel other)
        {
            if (other is null)
            {
                return false;
            }

            System.Diagnostics.Debug.Assert(other != null);

            // Images are equal only when both are null or both hold the same bytes. A null image
            // and an empty array count as different. Two null descriptions count as equal.
            bool equal =
                SiteID == other.SiteID &&
                FloorID == other.FloorID &&
                BuildingID == other.BuildingID &&
                string.Equals(Description, other.Description) &&
                (((BackgroundImage == null) && (other.BackgroundImage == null)) || (((BackgroundImage != null) && (other.BackgroundImage != null)) && (BackgroundImage.SequenceEqual(other.BackgroundImage)))) &&
                BackgroundImageScaleFactor == other.BackgroundImageScaleFactor;

            return equal;
        }
    }
}
