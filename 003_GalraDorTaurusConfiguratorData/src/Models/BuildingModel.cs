using System;

using GalraDor.TaurusConfigurator.Localization;

using JetBrains.Annotations;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Represents a building model.
    /// </summary>
    public class BuildingModel : ITrackableModel<BuildingModel>, IEquatable<BuildingModel>
    {
        /// <summary>
        /// Read once when the type is first used, so the text follows the catalog language loaded
        /// at that moment, not later switches.
        /// </summary>
        public static readonly string DEFAULT_DESCRIPTION = GettextHelper.Catalog.GetString("New building");

        /// <summary>
        /// Gets or sets the site ID.
        /// </summary>
        [UsedImplicitly]
        public int SiteID { get; set; }

        /// <summary>
        /// Gets or sets the building ID.
        /// </summary>
        [UsedImplicitly]
        public int BuildingID { get; set; }

        /// <summary>
        /// Gets or sets the building GUID.
        /// </summary>
        [UsedImplicitly]
        public Guid? GUID { get; set; }

        /// <summary>
        /// Gets or sets the description of the building.
        /// </summary>
        [UsedImplicitly]
        public string? Description { get; set; }

        /// <summary>
        /// Creates an instance of <see cref="BuildingModel"/>.
        /// </summary>
        public BuildingModel()
        {
            this.SiteID = 0;
            this.BuildingID = 0;
            this.GUID = null;
            this.Description = DEFAULT_DESCRIPTION;
        }

        /// <summary>
        /// Creates an instance of <see cref="BuildingModel"/>.
        /// </summary>
        public BuildingModel(int siteID, int buildingID) :
            this()
        {
            this.SiteID = siteID;
            this.BuildingID = buildingID;
        }

        /// <summary>
        /// Creates a copy of the specified building instance.
        /// </summary>
        /// <param name="source">The building to copy.</param>
        public BuildingModel(BuildingModel source)
        {
            // Checked only in debug builds; in release a null source fails at the CopyTo call.
            System.Diagnostics.Debug.Assert(source != null);
            source.CopyTo(this);
        }

        // ITrackableModel implementation

        /// <summary>
        /// Copies the current building instance to the specified instance.
        /// </summary>
        /// <param name="target">The instance to copy to.</param>
        public void CopyTo(BuildingModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            target.SiteID = this.SiteID;
            target.BuildingID = this.BuildingID;
            target.GUID = this.GUID;
            target.Description = this.Description;
        }

        /// <summary>
        /// Checks whether the current building instance is equal to another.
        /// </summary>
        /// <param name="other">The other instance to compare with the current instance.</param>
        /// <returns>True if the two building instances are logically equal.</returns>
        public bool Equals(BuildingModel? other)
        {
            // A null argument is never equal to the current instance.
            if (other is null)
            {
                return false;
            }

            System.Diagnostics.Debug.Assert(other != null);

            // GUID is not compared, so two buildings differing only in GUID are equal.
            return this.SiteID == other.SiteID && this.BuildingID == other.BuildingID && string.Equals(Description, other.Description);
        }

        /// <summary>
        /// Creates a copy of the current instance.
        /// </summary>
        /// <returns>A copy of the current instance.</returns>
        public BuildingModel Clone()
        {
            // MemberwiseClone already copies every field; CopyTo repeats the copy for the tracked
            // properties so derived members stay consistent.
            var clone = (BuildingModel)this.MemberwiseClone();
            this.CopyTo(clone);
            return clone;
        }
    }
}
