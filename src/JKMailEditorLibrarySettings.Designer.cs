using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;

namespace TallaZa.JKMailEditor
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed class JKMailEditorLibrarySettings : ApplicationSettingsBase
    {
        private static JKMailEditorLibrarySettings defaultInstance = ((JKMailEditorLibrarySettings)(Synchronized(new JKMailEditorLibrarySettings())));

        public static JKMailEditorLibrarySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<ArrayOfString xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n  <string>js\\main" +
            ".js</string>\n  <string>js\\rpg_core.js</string>\n  <string>data\\System.json</string>\n</" +
            "ArrayOfString>")]
        public StringCollection FileVerification
        {
            get
            {
                return ((StringCollection)(this["FileVerification"]));
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("This program needs to be run from the project\'s root directory.")]
        public string RunInRootMessage
        {
            get
            {
                return ((string)(this["RunInRootMessage"]));
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("data\\Mail.json")]
        public string MailFile
        {
            get
            {
                return ((string)(this["MailFile"]));
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string RootDirectory
        {
            get
            {
                return ((string)(this["RootDirectory"]));
            }
            set
            {
                this["RootDirectory"] = value;
            }
        }
    }
}
