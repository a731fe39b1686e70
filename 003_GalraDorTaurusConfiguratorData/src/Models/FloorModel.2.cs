using System;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Definitions;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Floor model
    /// </summary>
    public class FloorModel : ITrackableModel<FloorModel>, IEquatable<FloorModel>
    {
        /// <summary>
        /// The description is translated once, when the type is first used. Changing the language
        /// later does not change the default for new floors.
        /// </summary>
        private static readonly string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New floor");
        private const byte[]? DEFAULT_BACKGROUND_IMAGE = null;
        private const double DEFAULT_BACKGROUND_IMAGE_SCALE_FACTOR = 1.0;


        /// <summary>
        /// (Fake) site ID: always zero for now...
        /// </summary>
        public int SiteID { get; set; }

        /// <summary>
        /// Floor ID
        /// </summary>
        public int FloorID { get; set; }

        /// <summary>
        /// Building ID (upRevving)
        /// </summary>
        public int? BuildingID { get; set; }

        /// <summary>
        /// Global unique identifier, only to be used in devices
        /// </summary>
        public Guid? GUID { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// Background image data, can be a byte array of length zero
        /// </summary>
        public byte[]? BackgroundImage { get; set; }

        /// <summary>
        /// Background image scale factor
        /// </summary>
        public double BackgroundImageScaleFactor { get; set; }


        /// <summary>
        /// Default constructor
        /// </summary>
        public FloorModel()
        {
            // SiteID is always 0 from this constructor. Callers that need a different site use the
            // overload.
            SiteID = 0;
            FloorID = 0;
            GUID = null;
            BuildingID = null;
            Description = DEFAULT_DESCRIPTION;
            BackgroundImage = DEFAULT_BACKGROUND_IMAGE;
            BackgroundImageScaleFactor = DEFAULT_BACKGROUND_IMAGE_SCALE_FACTOR;
        }

        /// <summary>
        /// Alternative default constructor
        /// </summary>
        /// <param name="siteID"></param>
        /// <param name="floorID"></param>
        /// <param name="buildingID"></param>
        public FloorModel(int siteID, int floorID, int? buildingID = null)
            : this()
        {
            SiteID = siteID;
            FloorID = floorID;
            BuildingID = buildingID;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public FloorModel(FloorModel source)
        {
            // This does not chain to this(), so every property is set only by CopyTo. Any new
            // property must be added there too, or it keeps its CLR default.
            Debug.Assert(source != null);

            source.CopyTo(this);
        }


        /// <summary>
        /// Copies this model to given target.
        /// </summary>
        public void CopyTo(FloorModel target)
        {
            Debug.Assert(target != null);

            target.SiteID = SiteID;
            target.FloorID = FloorID;
            target.GUID = GUID;
            target.BuildingID = BuildingID;
            target.Description = Description;
            // The image array is shared, not copied. Changing its bytes in place affects both
            // models, so replace the array instead.
            target.BackgroundImage = BackgroundImage;
            target.BackgroundImageScaleFactor = BackgroundImageScaleFactor;
        }

        /// <inheritdoc/>
        public bool Equals(FloorModel? other)
        {
            // A null other fails the assert in debug builds and returns false in release.
            Debug.Assert(other != null);
            if (other is null)
                return false;

            // GUID is not compared. An empty image differs from a null image, while two empty
            // arrays are equal.
            return
                SiteID == other.SiteID &&
                FloorID == other.FloorID &&
                BuildingID == other.BuildingID &&
                string.Equals(Description, other.Description) &&
                ((BackgroundImage == null && other.BackgroundImage == null) ||
                    (BackgroundImage != null && other.BackgroundImage != null && BackgroundImage.SequenceEqual(other.BackgroundImage))) &&
                BackgroundImageScaleFactor == other.BackgroundImageScaleFactor;
        }

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns></returns>
        public FloorModel Clone()
        {
            // MemberwiseClone already copies every field, so CopyTo adds nothing except keeping
            // the clone in step with CopyTo's rules. The image array stays shared either way.
            FloorModel clone = (FloorModel)this.MemberwiseClone();

            this.CopyTo(clone);

            return clone;
        }
    }
}
