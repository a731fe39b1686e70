/*
 * Init scans the locale folder once, recording each subfolder as a culture and collecting every
 * translation file name as a catalog name. SetCulture then rebuilds the Catalogs map for the
 * chosen culture, with one entry per name. Init must run first, or only the three fixed catalogs
 * are built.
 */
using GetText;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Localization
{
    public static class GettextHelper
    {
        public const string PATH = @".\Locales";

        public static Dictionary<string, ICatalog> Catalogs { get; private set; }
        public static List<CultureInfo> Languages { get; private set; }

        /// <summary>
        /// Names of every translation file in any language folder, without extension, so a file
        /// present for only one language still gets a catalog for all.
        /// </summary>
        private static readonly HashSet<string> _expectedFiles;

        private const string DATA = "Data";
        private const string GUI = "GUI";
        private const string SERVICES = "Services";

        static GettextHelper()
        {
            Languages = new List<CultureInfo>();
            Catalogs = new Dictionary<string, ICatalog>();
            _expectedFiles = new HashSet<string>();
        }

        public static void Init()
        {
            // With no locale folder, Languages stays empty and English is not added.
            if (Directory.Exists(PATH))
            {
                Languages = Directory.GetDirectories(PATH).Select(d =>
                {
                    string lang = new DirectoryInfo(d).Name;
                    // Folder names must be culture names; an unknown name makes the constructor
                    // throw, which aborts Init.
                    return new CultureInfo(lang);
                }).ToList();

                foreach (var lang in Languages)
                {
                    List<string> files = Directory.GetFiles($@"{ PATH }\{ lang.Name }").ToList();

                    foreach (var file in files)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(file);

                        _expectedFiles.Add(fileName);
                    }
                }

                var engCulture = new CultureInfo("en");
                // Adds English unless a folder already supplied an equal culture.
                if (!Languages.Contains(engCulture))
                    Languages.Add(engCulture);
            }
        }

        public static void SetCulture(CultureInfo cultureInfo)
        {
            // Cleared first so that no catalog of the previous culture remains.
            Catalogs.Clear();

            foreach (var file in _expectedFiles)
            {
                var catalog = new Catalog(file, PATH, cultureInfo);
                Catalogs[file] = catalog;
            }

            // These three keys always exist after SetCulture, even when no such file was found.
            if (!_expectedFiles.Contains(DATA)) Catalogs[DATA] = new Catalog(DATA, PATH, cultureInfo);
            if (!_expectedFiles.Contains(GUI)) Catalogs[GUI] = new Catalog(GUI, PATH, cultureInfo);
            if (!_expectedFiles.Contains(SERVICES)) Catalogs[SERVICES] = new Catalog(SERVICES, PATH, cultureInfo);
        }
    }
}
