/*
 * Builds the file-system locations the application uses under the roaming AppData folder. These
 * are a company\product folder, per-band SQLite database files inside it, and a Reports folder
 * with one subfolder per site. Each path has a Default twin built from the DEFAULT_* names, so
 * both name sets can be resolved side by side. The non-default methods create missing folders; the
 * default ones only compute paths. ImportReport resolves a site's report folder through
 * GetReportsDataPath and copies a file into it.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Services
{
	public static class ApplicationDataHelper
	{
		const string DB_EXTENSION = "sqlite";

		/// <summary>
		/// The default company name.
		/// </summary>
		public const string DEFAULT_COMPANY_NAME = "GalraDor";
		/// <summary>
		/// The default application name.
		/// </summary>
		public const string DEFAULT_APPLICATION_NAME = "TauREX";
		/// <summary>
		/// The default product name.
		/// </summary>
		public const string DEFAULT_PRODUCT_NAME = "TauREX";
		/// <summary>
		/// The default OEM variant.
		/// </summary>
		public const OEMVariant DEFAULT_OEM_VARIANT = OEMVariant.None;
		/// <summary>
		/// The company name.
		/// </summary>
		public const string COMPANY_NAME = "GalraDor";
		/// <summary>
		/// The application name.
		/// </summary>
		public const string APPLICATION_NAME = "TauREX";
		/// <summary>
		/// The product name.
		/// </summary>
		public const string PRODUCT_NAME = "TauREX";
		/// <summary>
		/// The OEM variant.
		/// </summary>
		public const OEMVariant OEM_VARIANT = OEMVariant.None;
		/// <summary>
		/// The software variant.
		/// </summary>
		public const SoftwareVariant SOFTWARE_VARIANT = SoftwareVariant.Taurex;

		/// <summary>
		/// Spaces are stripped so each name works as a single path segment and inside the mutex
		/// name; "My Company" would become "MyCompany".
		/// </summary>
		public static string DefaultCompanyNameCompact=DEFAULT_COMPANY_NAME.Replace(" ", "");
		public static string DefaultApplicationNameCompact=DEFAULT_APPLICATION_NAME.Replace(" ", "");
		public static string DefaultProductNameCompact=DEFAULT_PRODUCT_NAME.Replace(" ", "");
		public static string CompanyNameCompact=COMPANY_NAME.Replace(" ", "");
		public static string ApplicationNameCompact=APPLICATION_NAME.Replace(" ", "");
		public static string ProductNameCompact = PRODUCT_NAME.Replace(" ", "");
		
		
		public static string GetDefaultApplicationDataPath()
		{
			// Returned value:
			// %AppData%\[DefaultCompanyNameCompact]\[DefaultProductNameCompact]

			string appDataPath=Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string path=Path.Combine(appDataPath, DefaultCompanyNameCompact, DefaultProductNameCompact);
			return path;
		}

		public static string GetApplicationDataPath()
		{
			// Returned value:
			// %AppData%\[CompanyNameCompact]\[ProductNameCompact]

			string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string path=Path.Combine(appDataPath, CompanyNameCompact, ProductNameCompact);
			// Creating the folder here lets GetDatabaseFilePath and GetReportsDataPath rely on the
			// parent folder existing, whereas GetDefaultApplicationDataPath never creates it.
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}


		public static string GetSingleInstanceMutexName()
		{
			return CompanyNameCompact+"_"+ApplicationNameCompact;
		}


		public static string GetDatabaseFileName(string prefix, FrequencyBand frequencyBand)
		{
			string fb=FrequencyBandHelper.GetString(frequencyBand, false);
			// For prefix "Abc" and a band whose string form is "B", this gives "Abc_B.sqlite"; the
			// callers add the folder.
			string fileName=prefix+"_"+fb+"."+DB_EXTENSION;
			return fileName;
		}

		public static string GetDefaultDatabaseFilePath(FrequencyBand frequencyBand)
		{
			string folderPath=GetDefaultApplicationDataPath();
			string fileName=GetDatabaseFileName(DefaultProductNameCompact, frequencyBand);
			string filePath=Path.Combine(folderPath, fileName);
			return filePath;
		}

		public static string GetDatabaseFilePath(string prefix, FrequencyBand frequencyBand)
		{
			string folderPath=GetApplicationDataPath();
			string fileName=GetDatabaseFileName(prefix, frequencyBand);
			string filePath=Path.Combine(folderPath, fileName);
			return filePath;
		}

		public static string GetDatabaseFilePath(FrequencyBand frequencyBand)
		{
			return GetDatabaseFilePath(ProductNameCompact, frequencyBand);
		}

		public static string GetDefaultReportsDataPath(SiteViewModel site)
		{
			Debug.Assert(site!=null);

			string folderPath=GetDefaultApplicationDataPath();
			// If no GUID, use the site ID
			string siteFolder=site.GUID.HasValue ? site.GUID.ToString() : "Site_"+site.SiteID.ToString();
			string path=Path.Combine(folderPath, "Reports", siteFolder);
			return path;
		}

		public static string GetReportsDataPath(SiteViewModel site, bool createIfNotExists=true)
		{
			Debug.Assert(site!=null);

			string folderPath=GetApplicationDataPath();
			// If no GUID, use the site ID
			string siteFolder=site.GUID.HasValue ? site.GUID.ToString() : "Site_"+site.SiteID.ToString();
			string path=Path.Combine(folderPath, "Reports", siteFolder);
			// With false the path is only computed and may not exist on disk.
			if (createIfNotExists && !Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}

		public static void ImportReport(SiteViewModel site, string reportFilePath)
		{
			Debug.Assert(site!=null);
			Debug.Assert(!string.IsNullOrEmpty(reportFilePath));

			string fileName=Path.GetFileName(reportFilePath);
			// Resolving the folder creates it before the copy; this call sits outside the try, so
			// its failures reach the caller.
			string destFolder=GetReportsDataPath(site);
			string destPath=Path.Combine(destFolder, fileName);

			try
			{
				// Overwrite is true, so a report with the same file name already in the site
				// folder is replaced; copy errors are written to debug output and then passed
				// on to the caller.
				File.Copy(reportFilePath, destPath, true);
			}
			catch (Exception ex)
			{
				// Logged, then passed on
				Debug.WriteLine("Error while importing report: "+ex.Message);
				throw;
			}
		}




	}
}
