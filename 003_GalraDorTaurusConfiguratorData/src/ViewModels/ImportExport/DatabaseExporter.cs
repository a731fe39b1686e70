using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    /// <summary>
    /// A base database exporter, implements common logic for every type of exporter.
    /// It can be further specialized, if needed.
    /// </summary>
    public class DatabaseExporter : DatabaseIOBase
    {
        #region Properties

        /// <summary>
        /// Gets the reference to the model persistence service.
        /// </summary>
        protected readonly IModelPersistenceService _modelPS;

        /// <summary>
        /// Gets or sets the software name.
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// Gets or sets the software version.
        /// </summary>
        public Version SoftwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the OEM variant.
        /// </summary>
        public OEMVariant OEMVariant { get; set; }

        /// <summary>
        /// Gets or sets the software variant.
        /// </summary>
        public SoftwareVariant SoftwareVariant { get; set; }

        /// <summary>
        /// Site model associated with export file
        /// </summary>
        public SiteModel Site { get; set; }

        /// <summary>
        /// Systems associated with export file
        /// </summary>
        public IEnumerable<SystemModel> Systems { get; set; }

        /// <summary>
        /// Gets or sets the author of the exported file.
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets the additional notes to be associated with the exported file.
        /// </summary>
        public string AdditionalNotes { get; set; }

        /// <summary>
        /// Gets or sets the default file extension for the save dialog, when exporting.
        /// </summary>
        public string DefaultFileExtension { get; set; }

        /// <summary>
        /// Gets or sets the file filter for the save dialog, when exporting.
        /// </summary>
        public string FileFilter { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseExporter"/> class.
        /// </summary>
        /// <param name="modelPS">The reference to the model persistence service.</param>
        public DatabaseExporter(IModelPersistenceService modelPS)
        {
            // The persistence service is required; derived exporters use it through the protected
            // field.
            Debug.Assert(modelPS != null);

            _modelPS = modelPS;
        }

        /// <summary>
        /// Executes the export of file to XML.
        /// </summary>
        /// <param name="filePath">Filename of the file to save to.</param>
        public virtual async Task Execute(string filePath)
        {
            // The base step finishes at once and writes nothing; derived exporters override it to
            // perform the export to filePath.
            await Task.CompletedTask;
        }
        #endregion
    }
}
