/*
 * Builds the per-user storage locations under the roaming ApplicationData folder: a root folder
 * named by company and product, SQLite database files per frequency band, per-site report folders,
 * and a mutex name for single-instance checks. Every path method starts from one of the two
 * root-path methods and appends names, so the compact names set in the static constructor feed
 * every result. Methods built on GetApplicationDataPath create the root folder if it is missing,
 * while the legacy ones only compute paths. ImportReport chains GetReportsDataPath with a file
 * copy.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using System.Diagnostics;
using System.IO;

namespace GalraDor.TaurusConfigurator.Services
{
    public static class ApplicationDataHelper
    {
        private const string DB_EXTENSION = "sqlite";

        public const string DEFAULT_COMPANY_NAME = "GalraDor";
        public const string DEFAULT_APPLICATION_NAME = "TauREX";
        public const string DEFAULT_PRODUCT_NAME = "TauREX_M2";
        public const OEMVariant DEFAULT_OEM_VARIANT = OEMVariant.Default;

        public const string COMPANY_NAME = "Torlanex";
        public const string APPLICATION_NAME = "bradeTro";
        public const string PRODUCT_NAME = "bradeTro";
        public const OEMVariant OEM_VARIANT = OEMVariant.SYG;

        public const string LEGACY_COMPANY_NAME = "Torlanex";
        public const string LEGACY_APPLICATION_NAME = "bradeTro";
        public const string LEGACY_PRODUCT_NAME = "bradeTro";
        public const OEMVariant LEGACY_OEM_VARIANT = OEMVariant.SYG;

        public const SoftwareVariant SOFTWARE_VARIANT = SoftwareVariant.Default;

        /// <summary>
        /// Space-free forms of the LEGACY_* names, filled in by the static constructor. With these
        /// values they equal the current compact names, so legacy and current paths resolve to the
        /// same folder.
        /// </summary>
        public static string LegacyCompanyNameCompact;
        public static string LegacyApplicationNameCompact;
        public static string LegacyProductNameCompact;

        public static string CompanyNameCompact;
        public static string ApplicationNameCompact;
        public static string ProductNameCompact;

        /// <summary>
        /// Runs before any static method runs or static field is read, so the compact names are set
        /// before any path method uses them. Spaces are stripped, so a name like "My Co" becomes
        /// "MyCo"; the names shown contain no spaces and pass through unchanged.
        /// </summary>
        static ApplicationDataHelper()
        {
            LegacyCompanyNameCompact = LEGACY_COMPANY_NAME.Replace(" ", "");
            LegacyApplicationNameCompact = LEGACY_APPLICATION_NAME.Replace(" ", "");
            LegacyProductNameCompact = LEGACY_PRODUCT_NAME.Replace(" ", "");

            CompanyNameCompact = COMPANY_NAME.Replace(" ", "");
            ApplicationNameCompact = APPLICATION_NAME.Replace(" ", "");
            ProductNameCompact = PRODUCT_NAME.Replace(" ", "");
        }

        /// <summary>
        /// Gets the root path for legacy local storage. 
        /// </summary>
        /// <returns></returns>
        public static string GetLegacyApplicationDataPath()
        {
            string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Gives <ApplicationData>\Torlanex\bradeTro with the values shown. The folder is not
            // created here, so callers reading legacy data must handle its absence.
            string path = Path.Combine(rootPath, LegacyCompanyNameCompact, LegacyProductNameCompact);
            return path;
        }

        /// <summary>
        /// Gets the root path for local storage. 
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationDataPath()
        {
            string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string path = Path.Combine(rootPath, CompanyNameCompact, ProductNameCompact);

            // CreateDirectory also creates any missing parent, so the company folder appears along
            // with the product folder. The check repeats on every call, and each database and
            // report path goes through it.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        /// <summary>
        /// Gets system mutex name for multi-app instance guarding. 
        /// </summary>
        /// <returns>Mutex name string</returns>
        public static string GetSingleInstanceMutexName() => CompanyNameCompact + "_" + ApplicationNameCompact + "_Mark2";

        public static string GetDatabaseFileName(string prefix, FrequencyBand frequencyBand)
        {
            string freqBandStr = FrequencyBandHelper.GetString(frequencyBand, false);
            // The file name is prefix, underscore, band text, then the extension; prefix
            // "bradeTro" gives bradeTro_<band>.sqlite, where <band> is the FrequencyBandHelper
            // text for the band with its second argument false.
            string fileName = prefix + "_" + freqBandStr + "." + DB_EXTENSION;
            return fileName;
        }

        public static string GetLegacyDatabaseFilePath(FrequencyBand frequencyBand)
        {
            string dataRootPath = GetLegacyApplicationDataPath();
            // Legacy files always take the legacy product name as prefix, unlike
            // GetDatabaseFilePath, which accepts any prefix.
            string fileName = GetDatabaseFileName(LegacyProductNameCompact, frequencyBand);
            string filePath = Path.Combine(dataRootPath, fileName);
            return filePath;
        }

        public static string GetDatabaseFilePath(string prefix, FrequencyBand frequencyBand)
        {
            // The data root is created if needed, so the returned file's folder exists, though the
            // file itself may not.
            string dataRootPath = GetApplicationDataPath();
            string fileName = GetDatabaseFileName(prefix, frequencyBand);
            string filePath = Path.Combine(dataRootPath, fileName);
            return filePath;
        }

        /// <summary>
        /// Uses the compact product name as prefix, giving
        /// &lt;root&gt;\bradeTro_&lt;band&gt;.sqlite with the values shown.
        /// </summary>
        public static string GetDatabaseFilePath(FrequencyBand frequencyBand) => GetDatabaseFilePath(ProductNameCompact, frequencyBand);

        public static string GetLegacyReportsDataPath(SiteViewModel site)
        {
            Debug.Assert(site != null);

            string dataRootPath = GetLegacyApplicationDataPath();
            // A set GUID takes priority over SiteID for the folder name; with no GUID and SiteID 7
            // the folder is Reports\Site_7.
            string siteName = site.GUID.HasValue ? site.GUID.ToString() : "Site_" + site.SiteID.ToString();
            string reportPath = Path.Combine(dataRootPath, "Reports", siteName);
            return reportPath;
        }

        /// <summary>
        /// Gets path of Reports/site. 
        /// </summary>
        /// <param name="createIfNotExists">Create folder if it doesn't already exist</param>
        public static string GetReportsDataPath(SiteViewModel site, bool createIfNotExists = true)
        {
            // Debug.Assert is only active in debug builds; in release a null site fails with a
            // NullReferenceException at site.GUID.
            Debug.Assert(site != null);

            string dataRootPath = GetApplicationDataPath();
            string siteName = site.GUID.HasValue ? site.GUID.ToString() : "Site_" + site.SiteID.ToString();
            string reportPath = Path.Combine(dataRootPath, "Reports", siteName);

            // Passing false computes the path without creating the site folder, but the data root
            // is still created by GetApplicationDataPath.
            if (createIfNotExists && !Directory.Exists(reportPath))
                Directory.CreateDirectory(reportPath);

            return reportPath;
        }

        /// <summary>
        /// Copies report to site report path.
        /// </summary>
        /// <param name="site"></param>
        /// <param name="reportFilePath"></param>
        /// <remarks>reportFilePath validation (extension) should be done before calling this method.</remarks>
        public static void ImportReport(SiteViewModel site, string reportFilePath)
        {
            Debug.Assert(site != null);
            Debug.Assert(!string.IsNullOrEmpty(reportFilePath));

            // Only the file name is kept, so the copy lands directly in the site folder whatever
            // the source directory was.
            string reportFileName = Path.GetFileName(reportFilePath);
            // The default createIfNotExists is true, so the target folder exists before the copy.
            string reportDataPath = GetReportsDataPath(site);
            string reportTargetFilePath = Path.Combine(reportDataPath, reportFileName);

            // Copy failures are written to debug output and then passed on to the caller.
            try
            {
                // Overwrite is true, so an existing report with the same name in the site folder
                // is replaced.
                File.Copy(reportFilePath, reportTargetFilePath, true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error while importing report: " + ex.Message);
                throw;
            }
        }
    }
}
