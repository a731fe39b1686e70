using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Localization
{
    /// <summary>
    /// A simple GettextHelper class holding some catalog definitions
    /// and helper methods.
    /// </summary>
    public static class GettextHelper
    {
        // Path to the Locales directory relative to the working directory
        public const string PATH = @".\Locales";

        // Some constants for the catalog identifiers.
        public const string DATA = "Data";
        /// <summary>
        /// The catalog names must match file names, without extension, in each language folder.
        /// </summary>
        public const string DATA_DEVICES = "Data_Devices";
        public const string DATA_EVENTS = "Data_Events";
        public const string GUI = "GUI";
        public const string GUI_DEVICES = "GUI_Devices";
        public const string SERVICES = "Services";

        /// <summary>
        /// All catalog names
        /// </summary>
        private static readonly string[] CATALOGS = new string[] {
            DATA, DATA_DEVICES, DATA_EVENTS, GUI, GUI_DEVICES, SERVICES
        };

        /// <summary>
        /// Holding the found Catalog AND Language Files
        /// </summary>
        private static readonly HashSet<string> _expectedFiles = new HashSet<string>();

        /// <summary>
        /// All loaded catalogs
        /// </summary>
        public static Dictionary<string, GetText.ICatalog> Catalogs { get; private set; } = new Dictionary<string, GetText.ICatalog>();

        /// <summary>
        /// Lised of all languages (based on subfolders in .\Locales)
        /// </summary>
        public static List<CultureInfo> Languages { get; private set; } = new List<CultureInfo>();

        /// <summary>
        /// Static initialize the GettextHelper 
        /// </summary>
        public static void Init()
        {
            // If the path .\Locales exists, we load all language files available.
            if (Directory.Exists(PATH))
            {
                // List all those CultureInfos of the language are found
                Languages = Directory.GetDirectories(PATH).Select(d =>
                {
                    var code = (new DirectoryInfo(d)).Name;
                    // Each subfolder name must be a culture name; an unknown one makes the
                    // CultureInfo constructor throw and aborts Init.
                    return new CultureInfo(code);
                }).ToList();

                foreach(var cul in Languages)
                {
                    var locPath = Path.Combine(PATH, cul.Name);
                    var files = Directory.GetFiles(locPath);

                    // Iterate over all files found in the language folder
                    foreach (string file in files)
                    {
                        // Extract file name
                        string fileName = Path.GetFileNameWithoutExtension(file);
                        // Extensions are dropped and the set merges duplicates, so a name found in
                        // several language folders, or as several files, gets one entry. Names are
                        // gathered across all languages, so a catalog present only in one folder
                        // is still created for every culture.
                        _expectedFiles.Add(fileName);
                    }
                }

                // CultureInfo equality compares culture names, so English is added only when no
                // "en" folder exists. This runs only when the Locales folder exists; otherwise
                // Languages stays empty.
                if (!Languages.Contains(new CultureInfo("en")))
                {
                    Languages.Add(new CultureInfo("en"));
                }

            }

            // Set the default culture to "en".
            SetCulture(new CultureInfo("en"));
        }

        /// <summary>
        /// Loads all catalogs for the given culture
        /// </summary>
        public static void SetCulture(CultureInfo cultureInfo)
        {
            // The same dictionary is reused, so entries from the previous culture would otherwise
            // remain.
            Catalogs.Clear();

            // Load only catalogs for files existing in the Locals directory
            foreach (var file in _expectedFiles)
            {
                // Instantiate the catalog.
                GetText.ICatalog catalog = new GetText.Catalog(file, PATH, cultureInfo);

                // Add it to the dictionary
                Catalogs[file] = catalog;
            }

            // If the _expectedFiles don't contain one of the catalogs defined in CATALOGS,
            // dummy catalogs for this language are instantiated, this helps against errors.
            foreach (var catName in CATALOGS)
            {
                // Makes every name in CATALOGS a key in Catalogs, so indexing by these constants
                // never throws KeyNotFoundException, even when no Locales folder exists.
                if (!_expectedFiles.Contains(catName))
                {
                    Catalogs[catName] = new GetText.Catalog(catName, PATH, cultureInfo);
                }
            }
        }
    }
}
