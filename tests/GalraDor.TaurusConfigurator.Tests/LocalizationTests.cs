/*
 * Checks that the localization helper lists the language folders found under Locales in the
 * current directory, and that setting a culture leaves a catalog under each of the four catalog
 * names.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GalraDor.TaurusConfigurator.Localization;
using Xunit;

// Tests share static state (the catalogs, the current directory): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalraDor.TaurusConfigurator.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void Init_FindsCultureFolders_AndSetCultureHoldsACatalogPerFileFound()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Locales", "de"));
            Directory.CreateDirectory(Path.Combine(dir, "Locales", "fr"));
            File.WriteAllText(Path.Combine(dir, "Locales", "de", "Reports.mo"), "");
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = dir;
                GettextHelper.Init();

                // en is listed even though no en folder was made, next to the two folders created.
                Assert.Equal(new[] { "de", "en", "fr" }, GettextHelper.Languages.Select(l => l.Name).OrderBy(n => n));

                GettextHelper.SetCulture(new CultureInfo("fr"));
                // fr has no .mo file, yet all four names must be present after SetCulture.
                foreach (string name in new[] { "Reports", "Data", "GUI", "Services" })
                    Assert.True(GettextHelper.Catalogs.ContainsKey(name), name);
            }
            finally
            {
                // The directory is put back so later tests, which share the process's current
                // directory, resolve paths as before.
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
