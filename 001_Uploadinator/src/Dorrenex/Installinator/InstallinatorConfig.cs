using System;
using System.IO;

namespace Dorrenex.Installinator {
    /// <summary>
    /// What to install and where. AbsoluteDefaultInstallPath is DefaultInstallPath inside the
    /// folder that DefaultInstallPathType names, unless it is set.
    /// </summary>
    public class InstallinatorConfig {
        [Flags]
        public enum ShortcutLocations {
            None = 0,
            Desktop = 1,
            StartMenu = 2,
            QuickLaunch = 4
        }

        public enum InstallPathTypes {
            ProgramFiles
        }

        private string _absoluteDefaultInstallPath;

        public bool EnableConsoleOutput { get; set; }
        public string ProductName { get; set; }
        public string Publisher { get; set; }
        public string TargetExecutable { get; set; }
        public bool NeverDeleteShortcutsWhenUpgrading { get; set; }
        public Version InternalVersion { get; set; }
        public string DisplayVersion { get; set; }
        public string RegistryKeyPath { get; set; }
        public string RegistryInstallPathValueName { get; set; }
        public InstallPathTypes DefaultInstallPathType { get; set; }
        public string DefaultInstallPath { get; set; }
        public bool IsPortableInstall { get; set; }
        public bool IsUpgrade { get; set; }
        public ShortcutLocations TargetExecutableShortcuts { get; set; }
        public string InstallPath { get; set; }

        public string AbsoluteDefaultInstallPath {
            get {
                if (_absoluteDefaultInstallPath != null)
                    return _absoluteDefaultInstallPath;
                // Hosts without the special folder (not Windows) can name it in the ProgramFiles
                // variable, as Windows does too.
                var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                return Path.Combine(programFiles != "" ? programFiles : Environment.GetEnvironmentVariable("ProgramFiles") ?? "", DefaultInstallPath);
            }
            set { _absoluteDefaultInstallPath = value; }
        }
    }
}
