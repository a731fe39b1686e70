using System;
using System.Globalization;
using System.IO;
using Autofac;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Tests.Devices;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Moq;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Program
{
    /// <summary>
    /// The Settings tab's language job, through its view model as the program's container builds
    /// it: on the data context of a new database and the communication service over the device
    /// stand-in.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        /// <summary>
        /// Mono keeps the user's settings under XDG_DATA_HOME: here, in a new folder.
        /// </summary>
        public SettingsTests() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void ChoosingOnlyAnotherLanguage_EnablesApply_AndApplyingSavesItForTheNextStart()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var settings = Start(setup);
            // The program's start saves a log folder when none is saved; with it saved, nothing
            // differs from the saved settings.
            settings.LogDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            settings.SaveSettings.Execute(null);
            Assert.False(settings.SaveSettings.CanExecute(null));
            var other = new CultureInfo(settings.SelectedLanguage.Name == "it" ? "de" : "it");

            settings.SelectedLanguage = other;
            Assert.True(settings.SaveSettings.CanExecute(null));
            settings.SaveSettings.Execute(null);

            // The next start reads the saved settings again (SelectedCulture, as App does).
            Assert.Equal(other, Start(setup).SelectedLanguage);
        }

        /// <summary>
        /// ViewModelModule registers SettingsViewModel by its type, so the container hands it
        /// itself as the scope; the module's other view models need WPF, which Mono lacks.
        /// </summary>
        private static SettingsViewModel Start(DeviceStandInSetup setup)
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(setup.DataContext);
            builder.RegisterInstance<ICommunicationService>(setup.Communication);
            builder.RegisterInstance(new Mock<IBackgroundTaskService>().Object);
            builder.RegisterType<SettingsViewModel>().SingleInstance();
            return builder.Build().Resolve<SettingsViewModel>();
        }
    }
}
