/*
 * Tests the installer assembly, which is loaded under the extern alias Installer so its types
 * don't clash with the app's. Its forms are built and driven in-process on the fixture's UI
 * thread. Full installs run the installer executable under mono in a child process, with HOME and
 * ProgramFiles pointed into a fresh folder, so the mono registry, desktop and install folder can
 * be inspected there afterwards. Other tests build a configuration and call Setup methods
 * directly, or write a touninstall list and check the uninstall script made from it.
 */
extern alias Installer;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Config = Installer::Dorrenex.Installinator.InstallinatorConfig;
using InstallerForm = Installer::UploadinatorInstaller.FormMain;
using InstallerOptions = Installer::UploadinatorInstaller.FormOptions;
using Setup = Installer::Dorrenex.Installinator.Installinator;
using InstallinatorConfigPasser = Installer::Dorrenex.Installinator.InstallinatorConfigPasser;

namespace Tests
{
    [Collection("App")]
    public class InstallerTests
    {
        /// <summary>
        /// Registry key under the current user that holds the stored install path; the options test
        /// writes it and deletes it again.
        /// </summary>
        private const string StoreKey = @"Software\Example Publisher\Uploadinator";
        private readonly AppFixture _app;
        private static readonly string InstallerExe = Path.Combine(AppFixture.AppFolder, "FluffyAppInstaller.exe");

        public InstallerTests(AppFixture app)
        {
            _app = app;
        }

        private static string NewFolder(string name)
        {
            // Six hex characters of a GUID keep each folder apart, so tests sharing the root never
            // see each other's files.
            var path = Path.Combine(AppFixture.Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(path);
            return path;
        }

        private static string RunInstaller(string home, string arguments, string programFiles = null)
        {
            // Shell execution is off because it must be off to redirect output and to set the
            // child's own environment variables.
            var info = new ProcessStartInfo("mono", "\"" + InstallerExe + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = home };
            info.EnvironmentVariables["HOME"] = home;
            // With no programFiles given, Program Files lies inside home; a caller can pass any
            // other value, such as a relative path.
            info.EnvironmentVariables["ProgramFiles"] = programFiles ?? Path.Combine(home, "Program Files");
            // The app that the installer starts inherits its output, so that is read as it comes
            // rather than to its end.
            var output = new StringBuilder();
            using (var process = new Process { StartInfo = info })
            {
                // Output lines arrive on another thread, so each append takes the lock that the
                // final read also takes.
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                // Its message boxes are answered with Enter, as a user would.
                var end = DateTime.Now.AddSeconds(60);
                // Every 500 ms while the installer runs, each window titled exactly like the
                // installer window is focused and sent Enter; after 60 seconds the assertion fails
                // the test instead of waiting forever.
                while (!process.WaitForExit(500))
                {
                    Assert.True(DateTime.Now < end);
                    Process.Start("sh", "-c 'for w in $(xdotool search --name \"^FluffyApp Installer$\"); do xdotool windowfocus --sync $w key Return; done'").WaitForExit();
                }
            }
            // Taking the lock keeps a late append from running while the text is copied.
            lock (output)
                return output.ToString();
        }

        /// <summary>
        /// The local path in a Shell Link file's LinkInfo.
        /// </summary>
        private static string ShortcutTarget(string path)
        {
            var bytes = File.ReadAllBytes(path);
            // The file must begin with the 32-bit value 0x4C, and LinkInfo is then read from that
            // same offset; any other first value throws InvalidDataException.
            var linkInfo = BitConverter.ToInt32(bytes, 0) == 0x4C ? 0x4C : throw new InvalidDataException();
            // The value 16 bytes into LinkInfo is an offset from LinkInfo's start: if it holds 28,
            // the path begins at byte 0x4C + 28 = 104.
            var start = linkInfo + BitConverter.ToInt32(bytes, linkInfo + 16);
            // The path runs up to the next zero byte and is decoded with the system's default code
            // page.
            return Encoding.Default.GetString(bytes, start, Array.IndexOf(bytes, (byte)0, start) - start);
        }

        [Fact]
        public void Installer_Starts_WithItsLicenceAndOptionsDialogs()
        {
            // No command-line arguments are passed, as in a plain start of the installer.
            var form = _app.Ui(() => new InstallerForm(new string[0]));
            Assert.Equal("FluffyApp 3.0.4 Installer", form.Text);

            // OnLinkClicked is raised through AppFixture.Call, as a user's click would raise it;
            // Post returns at once so OpenForm can then find the licence dialog.
            _app.Post(() => AppFixture.Call(AppFixture.Find<LinkLabel>(form, "linkLabelLicense"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null)));
            var licence = _app.OpenForm<Installer::UploadinatorInstaller.FormLicense>();
            Assert.Contains("licence", _app.Ui(() => AppFixture.Find<TextBox>(licence, "textBox1").Text));
            _app.Ui(() => licence.Close());

            _app.Post(() => AppFixture.Call(AppFixture.Find<LinkLabel>(form, "linkOptions"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null)));
            var options = _app.OpenForm<InstallerOptions>();
            // Two install types are offered; the options test treats index 1 as the stand-alone
            // type.
            Assert.Equal(2, _app.Ui(() => options.comboBoxInstallType.Items.Count));
            _app.Ui(() => AppFixture.Find<Button>(options, "buttonOK").PerformClick());
            // After OK, the test waits for the dialog to stop being visible before disposing the
            // main form.
            _app.Wait(() => !options.Visible);
            _app.Ui(() => form.Dispose());
        }

        [Fact]
        public void SilentInstall_InstallsAndStartsTheApp_AndASecondRunUpgrades()
        {
            var home = NewFolder("home");
            var installPath = Path.Combine(home, "Program Files", "FluffyApp");
            var exe = Path.Combine(installPath, "FluffyApp.exe");
            try
            {
                RunInstaller(home, "/silent");

                Assert.True(File.Exists(exe));
                // The list holds files first, then folders; TakeWhile(File.Exists) splits it at
                // the first line that isn't an existing file.
                var list = File.ReadAllLines(Path.Combine(installPath, "touninstall"));
                var files = list.TakeWhile(File.Exists).ToList();
                var folders = list.Skip(files.Count).ToList();
                Assert.Contains(exe, files);
                Assert.Contains(Path.Combine(installPath, "touninstall"), files);
                // Every file under the install folder must be listed and nothing else, including
                // the list itself.
                Assert.Equal(Directory.GetFiles(installPath, "*", SearchOption.AllDirectories).OrderBy(x => x), files.OrderBy(x => x));
                Assert.All(folders, x => Assert.True(Directory.Exists(x)));
                // Folders must come longest path first, so a nested folder always precedes its
                // parent when the list is deleted in order.
                Assert.Equal(folders.OrderByDescending(x => x.Length), folders);
                Assert.Contains(installPath, folders);

                // Under mono the registry is kept as values.xml files below HOME/.mono/registry
                // with lowercased key names, so the stored path and the uninstall entry can be
                // read as text.
                var registry = Path.Combine(home, ".mono", "registry", "CurrentUser", "software");
                Assert.Contains(installPath, File.ReadAllText(Path.Combine(registry, "example publisher", "uploadinator", "values.xml")));
                Assert.Contains("/uninstall", File.ReadAllText(Path.Combine(registry, "microsoft", "windows", "currentversion", "uninstall", "uploadinator", "values.xml")));

                var desktopShortcut = Path.Combine(home, "Desktop", "FluffyApp.lnk");
                Assert.Equal(exe, ShortcutTarget(desktopShortcut));
                // The installer starts the installed app; the test waits up to 20 seconds for its
                // process and ends it before the second run.
                _app.Wait(() => AppFixture.Processes(exe).Any(), 20000);
                AppFixture.Kill(exe);

                // A second silent run over the same install has to switch to an upgrade and keep
                // the desktop shortcut.
                var output = RunInstaller(home, "/silent");
                Assert.Contains("changing install type to upgrade", output);
                Assert.True(File.Exists(desktopShortcut));
            }
            finally
            {
                // Ending the app again in finally covers an assertion that failed while it was
                // still running.
                AppFixture.Kill(exe);
            }
        }

        [Fact]
        public void InvalidInstallPath_IsRefused_AndNothingIsInstalled()
        {
            var home = NewFolder("home");
            // A path that isn't rooted, as a mistyped one would be.
            RunInstaller(home, "/silent", "Program Files");
            AppFixture.Kill(Path.Combine(home, "Program Files"));

            // A refused path must leave neither the folder nor a desktop shortcut behind.
            Assert.False(Directory.Exists(Path.Combine(home, "Program Files")));
            Assert.False(File.Exists(Path.Combine(home, "Desktop", "FluffyApp.lnk")));
        }

        [Fact]
        public void ContinueFromElevation_InstallsTheConfigurationFromItsCommandLine()
        {
            var home = NewFolder("home");
            // The install path contains a space and ends in a backslash, so it tests the
            // command-line encoding done by ConfigToConsoleParameters.
            var installPath = Path.Combine(NewFolder("elevated"), "Stand alone\\");
            // This is the configuration an elevated run receives on its command line;
            // IsPortableInstall asks for a portable install.
            var config = new Config
            {
                ProductName = "FluffyApp",
                TargetExecutable = "FluffyApp.exe",
                InternalVersion = new Version(3, 0, 4),
                RegistryKeyPath = StoreKey,
                RegistryInstallPathValueName = "FluffyAppPath",
                DefaultInstallPath = "FluffyApp",
                InstallPath = installPath,
                IsPortableInstall = true,
                TargetExecutableShortcuts = Config.ShortcutLocations.Desktop | Config.ShortcutLocations.QuickLaunch
            };

            RunInstaller(home, "/continuefromelevation " + InstallinatorConfigPasser.ConfigToConsoleParameters(config));

            Assert.True(File.Exists(Path.Combine(installPath, "FluffyApp.exe")));
            // A portable install writes no touninstall list.
            Assert.False(File.Exists(Path.Combine(installPath, "touninstall")));
        }

        [Fact]
        public void Options_OfferUpgradeFromTheStoredPath_AndStandAloneTakesNoShortcuts()
        {
            var installed = NewFolder("installed");
            File.WriteAllText(Path.Combine(installed, "FluffyApp.exe"), "");
            // A stored path that contains the executable is what makes the form offer an upgrade.
            using (var key = Registry.CurrentUser.CreateSubKey(StoreKey))
                key.SetValue("FluffyAppPath", installed);
            var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Directory.CreateDirectory(desktop);
            // An existing desktop shortcut file is expected to show as a checked desktop option
            // that can't be changed.
            File.WriteAllText(Path.Combine(desktop, "FluffyApp.lnk"), "");
            try
            {
                var form = _app.Ui(() => new InstallerForm(new string[0]));
                // _options is a private field of the form, read through AppFixture.Field.
                var options = AppFixture.Field<InstallerOptions>(form, "_options");
                _app.Ui(() =>
                {
                    Assert.Equal("Upgrade", AppFixture.Find<Button>(form, "buttonInstall").Text);
                    Assert.Equal(installed, options.textBoxPath.Text);
                    Assert.True(options.checkBoxDesktopShortcut.Checked && !options.checkBoxDesktopShortcut.Enabled);
                    // Quick launch has no existing shortcut, so it starts unchecked and can still
                    // be chosen.
                    Assert.True(!options.checkBoxQuickLaunchShortcut.Checked && options.checkBoxQuickLaunchShortcut.Enabled);

                    // Choosing index 1, the stand-alone type, has to clear and disable all three
                    // shortcut boxes.
                    options.comboBoxInstallType.SelectedIndex = 1;
                    Assert.All(new[] { options.checkBoxDesktopShortcut, options.checkBoxStartMenuShortcut, options.checkBoxQuickLaunchShortcut },
                        x => Assert.True(!x.Checked && !x.Enabled));

                    // Any path other than the stored one turns the button back to Install.
                    options.textBoxPath.Text = Path.Combine(installed, "elsewhere");
                    Assert.Equal("Install", AppFixture.Find<Button>(form, "buttonInstall").Text);
                    form.Dispose();
                });
            }
            finally
            {
                // The key and the empty shortcut file are removed even if an assertion failed, so
                // later tests don't find a stored install.
                Registry.CurrentUser.DeleteSubKeyTree(StoreKey);
                File.Delete(Path.Combine(desktop, "FluffyApp.lnk"));
            }
        }

        [Fact]
        public void Shortcuts_AreRemovedWhenNotChosen_UnlessAnUpgradeKeepsThem()
        {
            // Setup is built straight from a configuration with no form;
            // NeverDeleteShortcutsWhenUpgrading decides whether an upgrade keeps shortcuts that
            // aren't chosen.
            var installer = new Setup(new Config
            {
                ProductName = "ShortcutTest",
                TargetExecutable = "FluffyApp.exe",
                NeverDeleteShortcutsWhenUpgrading = true,
                InstallPath = NewFolder("shortcuts"),
                TargetExecutableShortcuts = Config.ShortcutLocations.Desktop
            });
            installer.CreateShortcuts();
            var desktop = installer.GetDesktopShortcutPath();
            Assert.Equal(installer.GetTargetExecutablePath(), ShortcutTarget(desktop));

            installer.Config.TargetExecutableShortcuts = Config.ShortcutLocations.None;
            // Forced as an upgrade, a second CreateShortcuts with no locations chosen keeps the
            // existing desktop shortcut.
            installer.ForceUpgrade(true);
            installer.CreateShortcuts();
            Assert.True(File.Exists(desktop));

            // Once it is no longer an upgrade, the same call removes the shortcut that isn't
            // chosen.
            installer.ForceUpgrade(false);
            installer.CreateShortcuts();
            Assert.False(File.Exists(desktop));
        }

        [Fact]
        public void Uninstall_WritesTheScriptForWhatTheListNames()
        {
            var folder = NewFolder("uninstall");
            var file = Path.Combine(folder, "one.dll");
            File.WriteAllText(file, "");
            // The list sits next to the app, where Uninstaller.Run reads it; it names a file, the
            // list itself and a folder.
            var list = Path.Combine(AppFixture.AppFolder, "touninstall");
            File.WriteAllLines(list, new[] { file, list, folder });
            try
            {
                // Starting the script fails here and is reported in a message box, which
                // TakeMessage answers; the script is still left in the temp folder.
                _app.Post(() => global::Installinator.Uninstaller.Run(false));
                _app.TakeMessage("couldn't be started");

                var script = File.ReadAllText(Path.Combine(Path.GetTempPath(), "FluffyAppUninstall.vbs"));
                Assert.Contains("processToKill0 = \"FluffyApp.exe\"", script);
                Assert.Contains("objFSO.DeleteFile \"" + file + "\"", script);
                Assert.Contains("objFSO.DeleteFile \"" + list + "\"", script);
                Assert.Contains("objFSO.DeleteFolder \"" + folder + "\"", script);
                // Each entry is sorted by what exists on disk, so a file is deleted as a file and
                // never as a folder.
                Assert.DoesNotContain("objFSO.DeleteFolder \"" + file + "\"", script);
                Assert.Contains("objReg.DeleteKey HKEY_CURRENT_USER, \"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Uploadinator\"", script);
            }
            finally
            {
                File.Delete(list);
            }
        }
    }
}
