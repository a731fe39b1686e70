/*
 * Gives report builders shared identity text that is read once at construction: the software name,
 * the three-part assembly version, the target and current platform strings from the IoC container,
 * and a combined title. The frequency band and internal-release flag are read live from the
 * running App. Subclasses supply GenerateReport, which GenerateReportAsync runs on the thread
 * pool.
 */
using System.Reflection;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using Autofac;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    public abstract class ReportBuilderBase
    {
        private readonly App _application;
        private readonly AssemblyName _assembly;

        public string SoftwareName { get; private set; }
        public FrequencyBand FrequencyBand { get => _application.FrequencyBand; }
        public string TargetPlatform { get; private set; }
        public string CurrentPlatform { get; private set; }
        public bool InternalRelease { get => _application.InternalRelease; }
        public string SoftwareVersion { get; private set; }
        public string SoftwareTitle { get; private set; }

        /// <summary>
        /// Requires Application.Current to be the App with IPlatformInfoService registered, and the
        /// constructor runs on the caller's thread.
        /// </summary>
        public ReportBuilderBase()
        {
            _application = (App)Application.Current;
            _assembly = Assembly.GetExecutingAssembly().GetName();
            SoftwareName = "sygNEX";
            SoftwareVersion = _assembly.Version.ToString(3);

            string bandStr = FrequencyBandHelper.GetString(FrequencyBand, true);

            var platformInfoService = _application.IocContainer.Resolve<IPlatformInfoService>();
            TargetPlatform = platformInfoService.GetTargetNameAndVersion();
            CurrentPlatform = platformInfoService.GetCurrentNameAndVersion();

            var internalReleaseStr = string.Empty;
            if (_application.InternalRelease)
                internalReleaseStr = " (INTERNAL)";

            SoftwareTitle = SoftwareName + " - " + bandStr + " - " + TargetPlatform + internalReleaseStr + " - v" + SoftwareVersion;
        }

        public async Task GenerateReportAsync()
        {
            await Task.Run(() => GenerateReport());
        }

        public abstract void GenerateReport();
    }
}
