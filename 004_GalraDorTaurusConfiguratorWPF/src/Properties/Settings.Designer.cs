namespace GalraDor.TaurusConfigurator.WPF.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public byte SelectedCommunicationChannel {
            get {
                return ((byte)(this["SelectedCommunicationChannel"]));
            }
            set {
                this["SelectedCommunicationChannel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::GalraDor.TaurusConfigurator.Services.Communication.Channels.ChannelInfo SelectedUSBDongle {
            get {
                return ((global::GalraDor.TaurusConfigurator.Services.Communication.Channels.ChannelInfo)(this["SelectedUSBDongle"]));
            }
            set {
                this["SelectedUSBDongle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::GalraDor.TaurusConfigurator.Services.Communication.Channels.ChannelInfo SelectedBLEDongle {
            get {
                return ((global::GalraDor.TaurusConfigurator.Services.Communication.Channels.ChannelInfo)(this["SelectedBLEDongle"]));
            }
            set {
                this["SelectedBLEDongle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedCulture {
            get {
                return ((string)(this["SelectedCulture"]));
            }
            set {
                this["SelectedCulture"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VariantCulture {
            get {
                return ((string)(this["VariantCulture"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LogDirectoryPath {
            get {
                return ((string)(this["LogDirectoryPath"]));
            }
            set {
                this["LogDirectoryPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseAlternativeColors {
            get {
                return ((bool)(this["UseAlternativeColors"]));
            }
            set {
                this["UseAlternativeColors"] = value;
            }
        }
    }
}
