/*
 * Installs a program for the current user by unzipping an archive into a folder, storing that
 * folder in a per-user registry value, and writing shortcuts to the program's executable. Every
 * method reads its settings from Config, so InstallPath must be set before CreateInstallDirectory,
 * CreateFiles, CreateRegistryPathStore or CreateShortcuts run. CreateFolder and CreateFiles append
 * what they make to FoldersCreated and FilesCreated. Shortcuts are written byte by byte as Shell
 * Link files. PathNeedsElevation tests write access by making and deleting a temporary file, and
 * SetButtonElevationIndicator uses a window message to mark a button with the shield.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Dorrenex.Installinator {
    /// <summary>
    /// Installs a program: its folder and files, the registry value that stores where it went,
    /// and its shortcuts. FilesCreated and FoldersCreated list what the install made.
    /// </summary>
    public class Installinator {
        /// <summary>
        /// Window message sent to a button, with lParam 1 or 0, to show or hide the shield.
        /// </summary>
        private const int BCM_SETSHIELD = 0x160C;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public Installinator(InstallinatorConfig config) {
            Config = config;
        }

        public InstallinatorConfig Config { get; set; }
        public List<string> FilesCreated { get; } = new List<string>();
        /// <summary>
        /// CreateFolder adds folders from the deepest one upward, so reading this list front to
        /// back names each folder before its parent.
        /// </summary>
        public List<string> FoldersCreated { get; } = new List<string>();

        public void Log(string message) {
            if (Config.EnableConsoleOutput)
                Console.WriteLine("[Installinator] " + message);
        }

        public string GetRegistryStoredInstallPath() {
            // OpenSubKey gives null for a missing key, and the "as string" cast gives null for a
            // value that isn't a string, so either case returns null.
            using (var key = Registry.CurrentUser.OpenSubKey(Config.RegistryKeyPath))
                return key?.GetValue(Config.RegistryInstallPathValueName) as string;
        }

        /// <summary>
        /// The executable of an earlier install, or null where none is stored or it is gone.
        /// </summary>
        public string GetRegistryStoredTargetExecutablePath() {
            var installPath = GetRegistryStoredInstallPath();
            if (string.IsNullOrEmpty(installPath))
                return null;
            var path = Path.Combine(installPath, Config.TargetExecutable);
            return File.Exists(path) ? path : null;
        }

        public void CreateRegistryPathStore() {
            // CreateSubKey opens the key or makes it. InstallPath is stored exactly as configured,
            // not as a full path.
            using (var key = Registry.CurrentUser.CreateSubKey(Config.RegistryKeyPath))
                key.SetValue(Config.RegistryInstallPathValueName, Config.InstallPath);
        }

        /// <summary>
        /// True when the current user can't write where the path is or would be made (its
        /// nearest existing folder).
        /// </summary>
        public bool PathNeedsElevation(string path) {
            try {
                // The loop climbs to the nearest folder that exists. For C:\Program Files\App\bin,
                // where only C:\Program Files exists, the probe is written in C:\Program Files.
                var folder = Path.GetFullPath(path);
                while (!Directory.Exists(folder))
                    folder = Path.GetDirectoryName(folder);
                if (folder == null)
                    return false;
                // A fresh GUID name keeps the probe from overwriting a file that is already there.
                var probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return false;
            } catch (UnauthorizedAccessException) {
                // A write refused for this user means the install would need elevation.
                return true;
            } catch (Exception) {
                // An invalid path needs no elevation; CreateInstallDirectory refuses it.
                return false;
            }
        }

        public bool InstallPathNeedsElevation() {
            return PathNeedsElevation(Config.InstallPath);
        }

        /// <summary>
        /// Shows or hides the shield on the button. Where user32 is missing (not Windows) the
        /// button stays as it is.
        /// </summary>
        public void SetButtonElevationIndicator(bool show, Button button) {
            try {
                // The shield only shows on a button the system draws. Reading Handle creates the
                // window the message goes to.
                button.FlatStyle = FlatStyle.System;
                SendMessage(button.Handle, BCM_SETSHIELD, IntPtr.Zero, show ? (IntPtr)1 : IntPtr.Zero);
            } catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) {
                Log("The elevation shield can't be shown here: " + ex.Message);
            }
        }

        public void ForceUpgrade(bool isUpgrade) {
            Config.IsUpgrade = isUpgrade;
        }

        public void CreateInstallDirectory() {
            string path;
            try {
                // GetFullPath throws on illegal characters; these errors are rethrown as the same
                // invalid-path error as the checks below.
                path = Path.GetFullPath(Config.InstallPath);
            } catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException) {
                throw new InvalidOperationException("The install path is invalid.", ex);
            }
            // Rejects a blank path, a relative one such as "App", and a path that is an existing
            // file.
            if (string.IsNullOrWhiteSpace(Config.InstallPath) || !Path.IsPathRooted(Config.InstallPath) || File.Exists(path))
                throw new InvalidOperationException("The install path is invalid.");
            CreateFolder(path);
        }

        /// <summary>
        /// Unzips the files into InstallPath, replacing those there.
        /// </summary>
        public void CreateFiles(byte[] zip) {
            using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read)) {
                foreach (var entry in archive.Entries) {
                    // Zip entry names use '/', so they are converted to the local separator before
                    // joining them to InstallPath.
                    var path = Path.Combine(Config.InstallPath, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                    // Entries whose names end in '/' are folders and have no data to extract.
                    if (entry.FullName.EndsWith("/")) {
                        CreateFolder(path);
                        continue;
                    }
                    // Creates the parent first, since an archive may list a file before its folder
                    // or without one.
                    CreateFolder(Path.GetDirectoryName(path));
                    // Passing true overwrites an existing file. The path is still added to
                    // FilesCreated.
                    entry.ExtractToFile(path, true);
                    FilesCreated.Add(path);
                }
            }
        }

        private void CreateFolder(string path) {
            var missing = new List<string>();
            // Stops at the first folder that exists, or at the root, where GetDirectoryName gives
            // null. For C:\A\B\ with only C:\ present, missing becomes [C:\A\B, C:\A].
            for (var folder = path.TrimEnd(Path.DirectorySeparatorChar); !string.IsNullOrEmpty(folder) && !Directory.Exists(folder); folder = Path.GetDirectoryName(folder))
                missing.Add(folder);
            Directory.CreateDirectory(path);
            // Added only after CreateDirectory succeeds, so a failure leaves the list unchanged.
            FoldersCreated.AddRange(missing);
        }

        public string GetTargetExecutablePath() {
            return Path.Combine(Config.InstallPath, Config.TargetExecutable);
        }

        public string GetDesktopShortcutPath() {
            return ShortcutIn(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        }

        public string GetStartMenuShortcutPath() {
            return ShortcutIn(Environment.GetFolderPath(Environment.SpecialFolder.Programs));
        }

        public string GetQuickLaunchShortcutPath() {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // An empty ApplicationData folder means the host has none, so there is no Quick Launch
            // shortcut.
            return appData == "" ? null : ShortcutIn(Path.Combine(appData, "Microsoft", "Internet Explorer", "Quick Launch"));
        }

        /// <summary>
        /// Null where the host has no such folder (not Windows).
        /// </summary>
        private string ShortcutIn(string folder) {
            return folder == "" ? null : Path.Combine(folder, Config.ProductName + ".lnk");
        }

        /// <summary>
        /// Creates the chosen shortcuts and removes the others, unless an upgrade keeps them
        /// under NeverDeleteShortcutsWhenUpgrading.
        /// </summary>
        public void CreateShortcuts() {
            var locations = new Dictionary<InstallinatorConfig.ShortcutLocations, string> {
                { InstallinatorConfig.ShortcutLocations.Desktop, GetDesktopShortcutPath() },
                { InstallinatorConfig.ShortcutLocations.StartMenu, GetStartMenuShortcutPath() },
                { InstallinatorConfig.ShortcutLocations.QuickLaunch, GetQuickLaunchShortcutPath() }
            };
            foreach (var location in locations) {
                // A location the host lacks is neither written nor removed.
                if (location.Value == null)
                    continue;
                // For TargetExecutableShortcuts = Desktop | StartMenu (3), those two links are
                // written and a Quick Launch link is deleted if one exists.
                if (Config.TargetExecutableShortcuts.HasFlag(location.Key)) {
                    // Creates the target folder first, since the Quick Launch folder may not
                    // exist.
                    Directory.CreateDirectory(Path.GetDirectoryName(location.Value));
                    WriteShortcut(location.Value, GetTargetExecutablePath(), Config.InstallPath);
                    Log("Shortcut created: " + location.Value);
                } else if (File.Exists(location.Value) && !(Config.IsUpgrade && Config.NeverDeleteShortcutsWhenUpgrading)) {
                    File.Delete(location.Value);
                    Log("Shortcut removed: " + location.Value);
                }
            }
        }

        /// <summary>
        /// Writes a Shell Link (.lnk) file: its header, a LinkInfo with the target's local path
        /// and the working folder.
        /// </summary>
        private static void WriteShortcut(string shortcutPath, string targetPath, string workingDirectory) {
            // LinkFlags bits: the link carries a LinkInfo block and a working-folder string, and
            // its strings are UTF-16.
            const int HasLinkInfo = 0x2, HasWorkingDir = 0x10, IsUnicode = 0x80;
            // File.Create replaces any shortcut already at this path.
            using (var writer = new BinaryWriter(File.Create(shortcutPath))) {
                writer.Write(0x4C);
                writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                writer.Write(HasLinkInfo | HasWorkingDir | IsUnicode);
                writer.Write(0x80); // FILE_ATTRIBUTE_NORMAL
                writer.Write(new byte[8 * 3 + 4 + 4]); // times, file size, icon index
                writer.Write(1); // SW_SHOWNORMAL
                writer.Write(new byte[2 + 2 + 4 + 4]); // hotkey, reserved

                // LinkInfo stores the local path as a null-terminated string in the system's ANSI
                // code page.
                var localBasePath = Encoding.Default.GetBytes(targetPath + "\0");
                const int headerSize = 0x1C, volumeIdSize = 17;
                // The LinkInfo layout is a 28-byte header, a 17-byte VolumeID, the path, and then
                // a one-byte empty suffix. For "C:\App\a.exe" the path takes 13 bytes, giving
                // offset 45, suffixOffset 58 and a LinkInfoSize of 59.
                var localBasePathOffset = headerSize + volumeIdSize;
                var suffixOffset = localBasePathOffset + localBasePath.Length;
                writer.Write(suffixOffset + 1); // LinkInfoSize
                writer.Write(headerSize);
                writer.Write(1); // VolumeIDAndLocalBasePath
                writer.Write(headerSize); // VolumeIDOffset
                writer.Write(localBasePathOffset);
                writer.Write(0); // CommonNetworkRelativeLinkOffset
                writer.Write(suffixOffset);
                writer.Write(volumeIdSize);
                writer.Write(3); // DRIVE_FIXED
                writer.Write(0); // serial number
                writer.Write(0x10); // VolumeLabelOffset
                writer.Write((byte)0); // empty label
                writer.Write(localBasePath);
                writer.Write((byte)0); // empty CommonPathSuffix

                // The length is a count of characters, not bytes, and the string has no
                // terminator.
                writer.Write((short)workingDirectory.Length);
                writer.Write(Encoding.Unicode.GetBytes(workingDirectory));
                writer.Write(0); // TerminalBlock
            }
        }
    }
}
