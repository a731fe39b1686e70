namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    /// Photo item class.
    /// </summary>
    /// <remarks>
    /// Object for photo construction and components in the PDF file.
    /// </remarks>
    public class PhotoItem
    {
        /// <summary>
        /// Gets or sets the photo path.
        /// </summary>
        /// <value>
        /// Path of the photo.
        /// </value>
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the photo description.
        /// </summary>
        /// <value>
        /// Description of the photo.
        /// </value>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoItem"/> class.
        /// </summary>
        public PhotoItem()
        {
        }
    }
}
