/*
 * Starts the WPF configurator. The static constructor claims a named single-instance mutex and, in
 * the first process only, resets and opens the debug trace log. The instance constructor builds
 * the Autofac container and hands it to the common service locator. Application_Startup then
 * applies the saved culture, checks the drivers and any running instance, and parses arguments. It
 * goes on to register devices and optional resources, migrate legacy data and show the main
 * window. Other code reads the properties through IApplicationParameters, and RefreshLogFilePath
 * recomputes the log path when asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport;
using GalraDor.TaurusConfigurator.Devices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.Configuration;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.Services.FCP;
using GalraDor.TaurusConfigurator.WPF.View;
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using Syncfusion.Licensing;

namespace GalraDor.TaurusConfigurator.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, IApplicationParameters
    {
        /// <summary>
        /// Held in a static field for the life of the process, so the named mutex stays referenced
        /// while the first instance runs; it is created already owned by this process.
        /// </summary>
        private static readonly Mutex _singleInstanceMutex;
        /// <summary>
        /// True only when this process created the mutex. It decides whether the debug log and
        /// version trace are set up and whether Startup continues or shuts down.
        /// </summary>
        private static readonly bool _firstInstance;

        public IContainer IocContainer
        {
            get;
            private set;
        }

        /// <summary>
        /// First set in the constructor from the process command line, then reset and set again in
        /// Application_Startup from the startup arguments.
        /// </summary>
        public bool InternalRelease
        {
            get;
            private set;
        }

        public bool UseAlternativeColors
        {
            // Read from user settings on every access, so a saved change shows up without a
            // restart.
            get { return TaurusConfigurator.WPF.Properties.Settings.Default.UseAlternativeColors; }
        }

        public bool DisableReplaceNetworkDevices
        {
            get;
            private set;
        }

        public bool DisableReplaceChildDevices
        {
            get;
            private set;
        }

        public FrequencyBand FrequencyBand
        {
            get;
            private set;
        }

        public int LogSystemID
        {
            get;
            private set;
        }

        /// <summary>
        /// LogSystemID and LogFilePath keep their defaults until RefreshLogFilePath runs, and
        /// Startup clears LogFilePath to null.
        /// </summary>
        public string LogFilePath
        {
            get;
            private set;
        }

        public DependencyObject TouchDragDropSource { get; set; }

        static App()
        {
            // Initialize the MVVM framework’s DispatcherHelper.UIDispatcher to the application's UI thread
            DispatcherHelper.Initialize();

            string mutexName = ApplicationDataHelper.GetSingleInstanceMutexName();

            mutexName += "_868"; // Special value for Europe/Africa/Gulf

            // The out argument reports whether the mutex was newly created. A second launch gets
            // false here, and Startup later shows a message and shuts down.
            _singleInstanceMutex = new Mutex(true, mutexName, out _firstInstance);

            // Only the first instance touches debug.txt, so a second launch cannot delete the log
            // the running instance is writing.
            if (_firstInstance)
            {
                string applicationDataPath = ApplicationDataHelper.GetApplicationDataPath();
                string filePath = Path.Combine(applicationDataPath, "debug.txt");

                // Clear previously created debug log, if any
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // Create debug log files and start listening
                TextWriterTraceListener[] writers = new[] { new TextWriterTraceListener(filePath) };

                Debug.Listeners.AddRange(writers);

                Debug.WriteLine("TauREX started");

                // Flush on every line
                Debug.AutoFlush = true;
            }
        }

        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            TouchDragDropSource = null;
            // Must be assigned before CreateIocContainer, which passes this band to SQLiteService,
            // and before the version text below is built.
            FrequencyBand = FrequencyBand.Europe;

            this.IocContainer = this.CreateIocContainer();

            AutofacServiceLocator asl = new AutofacServiceLocator(this.IocContainer);

            // Every locator request returns the same wrapper over the container built above.
            ServiceLocator.SetLocatorProvider(() => { return asl; });

            this.DispatcherUnhandledException += Application_DispatcherUnhandledException;

            if (_firstInstance)
            {
                string variant = string.Empty;
                // Index 0 of GetCommandLineArgs is the executable path, so the > 0 test matches
                // the flag only when it is a real argument.
                this.InternalRelease = Array.IndexOf(Environment.GetCommandLineArgs(), "--InternalRelease") > 0;
                if (this.InternalRelease) variant = " (INTERNAL)";

                System.Reflection.AssemblyName name = Assembly.GetExecutingAssembly().GetName();
                string assemblyVersion = name.Version.ToString(3);
                string versionText = FrequencyBandHelper.GetString(this.FrequencyBand, true) + " -" + variant + " v" + assemblyVersion;
                Debug.WriteLine("Version: " + versionText);
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // An empty log directory is replaced once by the user's Personal folder and saved, so
            // later runs and RefreshLogFilePath always get a non-empty directory.
            if (string.IsNullOrEmpty(TaurusConfigurator.WPF.Properties.Settings.Default.LogDirectoryPath))
            {
                TaurusConfigurator.WPF.Properties.Settings.Default.LogDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                TaurusConfigurator.WPF.Properties.Settings.Default.Save();
            }

            string variantTag = TaurusConfigurator.WPF.Properties.Settings.Default.SelectedCulture;

            // When the saved culture is empty, the thread keeps its default UI culture.
            if (!string.IsNullOrEmpty(variantTag))
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(variantTag);

            // Applies the correct language to all controls
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Initialize Gettext support
            TaurusConfigurator.Localization.GettextHelper.Init();

            // Read back after the assignment above, so Gettext uses either the saved culture or
            // the system default.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            TaurusConfigurator.Localization.GettextHelper.SetCulture(culture);

            // The driver check runs before the instance check, so a missing driver ends even a
            // second launch with the driver error. Each of the first two branches shuts down, and
            // the else-chain keeps the rest of startup from running.
            if (DriversHelper.IsFTDIDriverInstalled() == false)
            {
                string msg = GettextHelper.Catalog.GetString("Device drivers has not been installed completely. " +
                    "Please connect a network device or an interface dongle to complete drivers installation, " +
                    "or try to run the installer again. The application will be closed.");

                DialogHelper.ShowError(msg, "");

                Shutdown();
            }
            else if (_firstInstance == false)
            {
                // Application is already running
                string msg = GettextHelper.Catalog.GetString("A {0} instance is already running. " +
                    "Only one instance at a time is allowed.",
                    "sygNEX");

                DialogHelper.ShowMessage(msg, "");

                Application.Current.Shutdown();
            }
            else
            {
                // Log startup arguments
                if (e.Args.Length > 0)
                {
                    Debug.WriteLine("Startup arguments:");
                    foreach (string arg in e.Args)
                    {
                        Debug.WriteLine("- " + arg);
                    }
                }
                else
                {
                    Debug.WriteLine("No startup arguments");
                }

                // Reset before parsing, then set only by flags present in e.Args, which, unlike
                // GetCommandLineArgs, leaves out the executable path.
                this.InternalRelease = false;
                this.DisableReplaceNetworkDevices = false;
                this.DisableReplaceChildDevices = false;
                this.LogFilePath = null;

                if (e.Args.Length > 0)
                {
                    foreach (string arg in e.Args)
                    {
                        switch (arg)
                        {
                            case "--InternalRelease":
                                this.InternalRelease = true;
                                break;

                            // Test all UI languages
                            case "--TestLanguages":
                                // Overrides the culture applied above; when several arguments
                                // match, the last one wins.
                                TaurusConfigurator.Localization.GettextHelper.SetCulture(new System.Globalization.CultureInfo("it"));
                                break;
                        }
                    }
                }

                // Devices are registered and their resources merged before any view model or
                // window is resolved below.
                this._TryLoadDevices();
                this._TryLoadAdditionalResources();

                // Components resolved here belong to this scope, which is disposed when the block
                // ends after the main window is shown; SingleInstance registrations are shared
                // from the root container instead.
                using (var lifetimeScope = this.IocContainer.BeginLifetimeScope())
                {
                    // Show splash only in basic interaction mode
                    var interactionMode = InteractionModeHelper.GetInteractionMode();
                    SplashScreen splashScreen = null;
                    if (interactionMode == InteractionMode.Laptop)
                    {
                        splashScreen = new SplashScreen("Resources/SplashScreen.png");
                        // Passing true for autoClose makes the splash close by itself once the
                        // application has finished loading.
                        splashScreen.Show(true, /*fadeout*/true);
                    }

                    bool reportsAlreadyUpdated = false;

                    string legacyDatabaseFilePath = ApplicationDataHelper.GetLegacyDatabaseFilePath(this.FrequencyBand);

                    string databaseFilePath = ApplicationDataHelper.GetDatabaseFilePath(this.FrequencyBand);

                    // The copy happens only when the old file exists and the new one does not, so
                    // an existing current database is never overwritten, and on later launches
                    // this branch is skipped.
                    if (File.Exists(legacyDatabaseFilePath) && !File.Exists(databaseFilePath))
                    {
                        // Copy the database of legacy installations to the current location
                        File.Copy(legacyDatabaseFilePath, databaseFilePath);
                        // True only when the database was copied during this launch. The reports
                        // are then migrated after LoadData, because the site list comes from the
                        // loaded data.
                        reportsAlreadyUpdated = true;
                    }

                    // Create and show the application's main window

                    DataContextViewModel dataContextViewModel = lifetimeScope.Resolve<DataContextViewModel>();
                    dataContextViewModel.LoadData();

                    if (reportsAlreadyUpdated)
                    {
                        // Copy the reports of legacy installations to the current location
                        _ImportReports(dataContextViewModel.Sites);
                    }

                    var mainWindow = lifetimeScope.Resolve<MainWindow>();
                    mainWindow.Show();
                }
            }
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Registers the platform, dispatcher, dialog, communication, background-task and
        /// persistence services and the importers and exporters as shared single instances, then
        /// adds the view-model and view modules. It reads this.FrequencyBand, so the band must be
        /// set before this runs.
        /// </summary>
        private IContainer CreateIocContainer()
        {
            var builder = new ContainerBuilder();

            builder
                .RegisterType<PlatformInfoService>()
                .As<IPlatformInfoService>()
                .SingleInstance();

            builder
                .RegisterType<DispatcherService>()
                .As<IDispatcherService>()
                .SingleInstance();


            builder
                .RegisterType<DialogService>()
                .As<IDialogService>()
                .SingleInstance();

            builder
                .RegisterType<CommunicationService>()
                .As<ICommunicationService>()
                .SingleInstance();

            builder
                .RegisterType<Services.BackgroundTaskService>()
                .As<IBackgroundTaskService>()
                .SingleInstance();

            if (ViewModelBase.IsInDesignModeStatic == true)
            {
                // When developing in the designer, always use a mocked implementation of the model persistence service to avoid side effects
                builder
                    .RegisterType<DummyModelPersistenceService>()
                    .As<IModelPersistenceService>()
                    .SingleInstance();
            }
            else
            {
                // Supplies the current band to the SQLiteService constructor parameter of type
                // FrequencyBand.
                builder
                    .RegisterType<SQLiteService>()
                    .As<IModelPersistenceService>()
                    .WithParameter(new TypedParameter(typeof(FrequencyBand), this.FrequencyBand))
                    .SingleInstance();
            }

            builder
                .RegisterType<DatabaseImporter>()
                .SingleInstance();

            builder
                .RegisterType<DatabaseXMLExporter>()
                .SingleInstance();

            builder
                .RegisterType<DatabaseJSONExporter>()
                .SingleInstance();

            builder
                .RegisterType<FCPSettingsImporter>()
                .SingleInstance();

            builder.RegisterModule<ViewModelModule>();
            builder.RegisterModule<ViewModule>();
            return builder.Build();
        }

        /// <summary>
        /// For each site, copies the top-level PDF files from its legacy reports folder into the
        /// current folder, but only when the legacy folder exists and the current one does not. The
        /// target folder is created only if at least one PDF is found, and other files and
        /// subfolders are not copied.
        /// </summary>
        private void _ImportReports(IEnumerable<SiteViewModel> sites)
        {
            foreach (var site in sites)
            {
                string legacyReportsDataPath = ApplicationDataHelper.GetLegacyReportsDataPath(site);
                string reportsDataPath = ApplicationDataHelper.GetReportsDataPath(site, false);

                if (Directory.Exists(legacyReportsDataPath)
                    && !Directory.Exists(reportsDataPath))
                {
                    // Copy the legacy reports to the current reports directory

                    DirectoryInfo di = new DirectoryInfo(legacyReportsDataPath);

                    FileInfo[] pdfFiles = di.GetFiles("*.pdf");

                    if (pdfFiles.Length > 0)
                    {
                        Directory.CreateDirectory(reportsDataPath);

                        foreach (FileInfo fi in pdfFiles)
                        {
                            string destFileName = Path.Combine(reportsDataPath, fi.Name);
                            // CopyTo does not overwrite, and the target folder was just created,
                            // so file names cannot collide.
                            fi.CopyTo(destFileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the system ID and builds a new path in the log directory from local time: a fixed
        /// prefix, the date as yyyyMMdd, the time as HHmmss and a .db extension. The ID is not part
        /// of the name, and two calls within the same second give the same path.
        /// </summary>
        public void RefreshLogFilePath(int systemID)
        {
            this.LogSystemID = systemID;

            DateTime timestamp = DateTime.Now;
            string fileName = $"{"sygNEX"}_{timestamp:yyyyMMdd}_{timestamp:HHmmss}.db";

            this.LogFilePath = Path.Combine(TaurusConfigurator.WPF.Properties.Settings.Default.LogDirectoryPath, fileName);
        }

        /// <summary>
        /// Registers the common devices first, then the additional ones, into the shared
        /// DevicesRegister instance.
        /// </summary>
        private void _TryLoadDevices()
        {
            DevicesRegisterHelper.RegisterCommonDevices(DevicesRegister.Instance);

            DevicesRegisterHelper.RegisterAdditionalDevices(DevicesRegister.Instance);
        }

        /// <summary>
        /// Merges the device resource dictionary into the application resources only when its
        /// assembly file sits next to the executing assembly; the merged resources are then visible
        /// to every window. When the file is absent, nothing is merged.
        /// </summary>
        private void _TryLoadAdditionalResources()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            string location = assembly.Location;
            string directoryPath = Path.GetDirectoryName(location);
            string resourcesDll = Path.Combine(directoryPath, "TaurusConfigurator.Resources.Devices.dll");

            if (File.Exists(resourcesDll))
            {
                ResourceDictionary deviceResources = new ResourceDictionary() {
                    Source = new Uri("pack://application:,,,/TaurusConfigurator.Resources.Devices;component/DeviceResources.xaml")
                };

                this.Resources.MergedDictionaries.Add(deviceResources);
            }
        }
    }
}
