/*
 * Builds the per-user roaming application-data folder from space-free company and application
 * names, and creates it when it is missing. A per-site report folder sits below it, keyed by the
 * site's GUID or, failing that, its numeric ID. Importing a report copies a chosen file into that
 * folder. The same space-free names form the single-instance mutex name. The static constructor
 * fills those names before any method here can run.
 */
using System;
using System.Diagnostics;
using System.IO;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Services
{
    /// <summary>
    /// Helper functions to work with the ApplicationData files of this application.
    /// </summary>
    public static class ApplicationDataHelper
    {
        public const string COMPANY_NAME = "GalraDor";
        public const string APPLICATION_NAME = "TauREX";
        public const OEMVariant OEM_VARIANT = OEMVariant.GALRADOR;
        public const SoftwareVariant SOFTWARE_VARIANT = 0;
        /// <summary>
        /// Filled once by the static constructor. Spaces are removed so the names can serve as
        /// folder names and as parts of the mutex name.
        /// </summary>
        public static string CompanyNameCompact, ApplicationNameCompact;
        static ApplicationDataHelper()
        {
            // For example, a company name of "My Company" becomes "MyCompany".
            CompanyNameCompact = COMPANY_NAME.Replace(" ", "");
            ApplicationNameCompact = APPLICATION_NAME.Replace(" ", "");
        }

        /// <summary>
        /// Returns the full path to the application data directory, an API that ensures it's existence.
        /// </summary>
        /// <returns>Full path to application data directory.</returns>
        public static string GetApplicationDataPath()
        {
            var appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var fullPath = Path.Combine(appdataPath, CompanyNameCompact, ApplicationNameCompact);

            // CreateDirectory also creates missing parent folders, so every caller gets a path
            // that exists.
            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }

            return fullPath;
        }

        /// <summary>
        /// Gets the single instance mutex name.
        /// </summary>
        public static string GetSingleInstanceMutexName()
        {
            // The result is the two compact names joined by an underscore, so it needs no
            // characters beyond the names themselves.
            return CompanyNameCompact + "_" + ApplicationNameCompact;
        }

        /// <summary>
        /// Gets the reports data path.
        /// </summary>
        public static string GetReportsDataPath(SiteViewModel site)
        {
            // site must not be null, but the assert only checks this in debug builds.
            Debug.Assert(site != null);

            string appDataPath = GetApplicationDataPath();
            // When GUID is null, the folder is named from the numeric ID, for example SiteID 7
            // gives "Site_7".
            string reportsDirSiteFragment = (site.GUID != null) ? site.GUID.ToString() : ("Site_" + site.SiteID.ToString());
            // The resulting layout is <application data>\Reports\<site fragment>.
            var fullPath = Path.Combine(appDataPath, "Reports", reportsDirSiteFragment);

            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }

            return fullPath;
        }

        /// <summary>
        /// Imports the report.
        /// </summary>
        public static void ImportReport(SiteViewModel site, string reportFilePath)
        {
            Debug.Assert(site != null);
            Debug.Assert(!string.IsNullOrEmpty(reportFilePath));

            // Only the file name is kept, so the copy lands directly in the site folder whatever
            // folder the source was in.
            string reportFileName = Path.GetFileName(reportFilePath);
            string reportsPath = GetReportsDataPath(site);
            string reportImportName = Path.Combine(reportsPath, reportFileName);

            try
            {
                // Overwrite is true, so a report imported earlier under the same file name is
                // replaced.
                File.Copy(reportFilePath, reportImportName, true);
            }
            catch (Exception ex)
            {
                // Failures are written to debug output and rethrown, so callers can tell
                // whether the copy succeeded.
                Debug.WriteLine("Error while importing report: " + ex.Message);
                throw;
            }
        }
    }
}
