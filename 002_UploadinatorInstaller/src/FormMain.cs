/*
 * Main installer window: it configures Installinator, detects an existing install to switch
 * between install and upgrade wording, and keeps the options dialog in sync with that state.
 * RunInstall collects the shortcut choices and the path, then removes .pdb files listed in an
 * earlier touninstall manifest. Next it either relaunches this executable elevated, passing the
 * config as arguments, or copies the files itself and writes a new manifest. An elevated child
 * started with /continuefromelevation rebuilds its config from those arguments, copies the files
 * and exits. The waiting parent then writes the registry entries and shortcuts and starts the
 * installed app. With /SILENT, the window hides itself and installs without input.
 */
using Dorrenex.Installinator;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using UploadinatorInstaller.Properties;
using Microsoft.Win32;
using System.Linq;

namespace UploadinatorInstaller
{
    public partial class FormMain : Form
    {
        private const string _guid = "ED1AADA0-C227-4C57-AA87-F1501F869215";

        /// <summary>
        /// One instance for the whole session, so the choices made in it persist between openings.
        /// Its controls are read directly by RunInstall.
        /// </summary>
        private FormOptions _options;

        /// <summary>
        /// Set when the registry showed an existing install at startup. It is only compared later,
        /// to log a switch from upgrade to fresh install.
        /// </summary>
        private bool _wasUpgrade = false;

        /// <summary>
        /// Tracks the current shield state so that SetButtonElevationIndicator is called only when
        /// that state changes.
        /// </summary>
        private bool _installButtonHasShield = false;

        /// <summary>
        /// True only in the elevated child, which makes RunInstall exit right after copying files.
        /// </summary>
        private bool _continuingFromElevation = false;

        private static Installinator Installer { get; set; }

        public FormMain() : this(null) { }
        public FormMain(string[] args)
        {
            // A null argument array, as the parameterless constructor passes, is treated as no
            // arguments.
            if (args == null)
                args = new string[0];

            _options = new FormOptions();
            Installer = new Installinator(new InstallinatorConfig()
            {
                EnableConsoleOutput = true,
                ProductName = "FluffyApp",
                Publisher = "Example Publisher",
                TargetExecutable = "FluffyApp.exe",
                NeverDeleteShortcutsWhenUpgrading = true,
                InternalVersion = new Version(3, 0, 4),
                DisplayVersion = "3.0.4",
                RegistryKeyPath = @"Software\Example Publisher\Uploadinator",
                RegistryInstallPathValueName = "FluffyAppPath",
                DefaultInstallPathType = InstallinatorConfig.InstallPathTypes.ProgramFiles,
                DefaultInstallPath = "FluffyApp"
            });

            this.Font = SystemFonts.MessageBoxFont;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            InitializeComponent();

            this.Text = "FluffyApp " + Installer.Config.DisplayVersion + " Installer";

            // Matches /SILENT in any case. The install starts from the Shown handler, after the
            // window first appears: it hides, sleeps 2000 ms on the UI thread, then runs.
            if (Array.Exists(args, x => x.ToUpper() == "/SILENT"))
            {
                Console.WriteLine("Running in silent mode...");

                this.WindowState = FormWindowState.Minimized;
                this.Shown += (sender, e) =>
                {
                    this.Hide();
                    Console.WriteLine("Wait 2000ms...");
                    Thread.Sleep(2000);
                    RunInstall();
                };
            }

            // A stored executable path means an existing install, so the default path becomes the
            // stored one. The install counts as an upgrade only while the path text equals that
            // value exactly; changing any character switches the wording back to install.
            if (!string.IsNullOrEmpty(Installer.GetRegistryStoredTargetExecutablePath()))
            {
                Console.WriteLine("Existing install found, changing install type to upgrade...");
                _wasUpgrade = true;
                Installer.Config.AbsoluteDefaultInstallPath = Installer.GetRegistryStoredInstallPath();

                _options.textBoxPath.TextChanged += (sender, e) =>
                {
                    UpdateInstallTypeIndicator(_options.textBoxPath.Text == Installer.Config.AbsoluteDefaultInstallPath);
                };
                UpdateInstallTypeIndicator(true);
            }
            else
            {
                UpdateInstallTypeIndicator(false);
            }

            _options.Font = SystemFonts.MessageBoxFont;
            // Setting the text raises TextChanged. The upgrade handler, if attached, re-applies
            // the upgrade state. The shield handler is not attached yet, which is why
            // UpdateInstallButtonShield is called explicitly below.
            _options.textBoxPath.Text = Installer.Config.AbsoluteDefaultInstallPath;

            _options.comboBoxInstallType.Items.Add("Current User (" + Environment.UserName + ")");
            _options.comboBoxInstallType.Items.Add("Stand-alone installation (e.g. USB)");
            // Index 0 is the per-user install and any other index means portable. The selection is
            // set before the handler is attached, so SetPortable is not called for the initial
            // choice.
            _options.comboBoxInstallType.SelectedIndex = 0;

            _options.comboBoxInstallType.SelectedIndexChanged += (sender, e) =>
            {
                SetPortable(((ComboBox)sender).SelectedIndex != 0);
            };

            _options.textBoxPath.TextChanged += (sender, e) =>
            {
                UpdateInstallButtonShield();
            };

            UpdateInstallButtonShield();

            // Matched case-sensitively, unlike /SILENT. The child replaces the whole config with
            // the one parsed from its arguments and installs straight from the constructor, before
            // the form is ever shown.
            if (args.Contains("/continuefromelevation"))
            {
                Installer.Log("New installer instance from elevation prompt, retrieving configuration...");
                Installer.Config = InstallinatorConfigPasser.ConsoleParametersToConfig(args);
                _options.textBoxPath.Text = Installer.Config.InstallPath;
                Installer.Log("Restarting installation.");
                _continuingFromElevation = true;
                RunInstall();
            }
        }

        /// <summary>
        /// Shows the UAC shield on the Install button when the path in the options box needs
        /// elevation, and removes it when the path no longer does.
        /// </summary>
        private void UpdateInstallButtonShield()
        {
            if (Installer.PathNeedsElevation(_options.textBoxPath.Text))
            {
                if (_installButtonHasShield == false)
                {
                    Installer.SetButtonElevationIndicator(true, buttonInstall);
                }
                _installButtonHasShield = true;
            }
            else
            {
                if (_installButtonHasShield == true)
                {
                    Installer.SetButtonElevationIndicator(false, buttonInstall);
                }
                _installButtonHasShield = false;
            }
        }

        /// <summary>
        /// Swaps "Install" and "Upgrade" in the notice and button texts. The notice's width changes
        /// with the word, so the link is moved to sit right after it.
        /// </summary>
        private void UpdateInstallTypeIndicator(Boolean isUpgrade)
        {
            labelLicenseMessage.Text = isUpgrade ? labelLicenseMessage.Text.Replace("Install", "Upgrade") : labelLicenseMessage.Text.Replace("Upgrade", "Install");
            buttonInstall.Text = isUpgrade ? buttonInstall.Text.Replace("Install", "Upgrade") : buttonInstall.Text.Replace("Upgrade", "Install");
            linkLabelLicense.Location = new Point(labelLicenseMessage.Location.X + labelLicenseMessage.Width, labelLicenseMessage.Location.Y);

            if (!Installer.Config.IsPortableInstall)
            {
                if (isUpgrade)
                {
                    // On an upgrade, each shortcut that already exists is checked and locked, so
                    // it can't be dropped. A checkbox whose shortcut file is missing is left as it
                    // was.
                    _options.checkBoxDesktopShortcut.Checked = System.IO.File.Exists(Installer.GetDesktopShortcutPath());
                    _options.checkBoxDesktopShortcut.Enabled = !System.IO.File.Exists(Installer.GetDesktopShortcutPath());

                    _options.checkBoxStartMenuShortcut.Checked = System.IO.File.Exists(Installer.GetStartMenuShortcutPath());
                    _options.checkBoxStartMenuShortcut.Enabled = !System.IO.File.Exists(Installer.GetStartMenuShortcutPath());

                    _options.checkBoxQuickLaunchShortcut.Checked = System.IO.File.Exists(Installer.GetQuickLaunchShortcutPath());
                    _options.checkBoxQuickLaunchShortcut.Enabled = !System.IO.File.Exists(Installer.GetQuickLaunchShortcutPath());
                }

                // Config.IsUpgrade is read before ForceUpgrade is called below. This branch undoes
                // the locks when moving from upgrade back to install, and re-checks the Start Menu
                // box.
                if (Installer.Config.IsUpgrade && !isUpgrade)
                {
                    _options.checkBoxDesktopShortcut.Enabled = true;

                    _options.checkBoxStartMenuShortcut.Checked = true;
                    _options.checkBoxStartMenuShortcut.Enabled = true;

                    _options.checkBoxQuickLaunchShortcut.Enabled = true;
                }
            }

            Installer.ForceUpgrade(isUpgrade);
        }

        /// <summary>
        /// Switches between a per-user install and a stand-alone copy. A stand-alone copy gets no
        /// shortcuts, so the checkboxes are disabled and cleared.
        /// </summary>
        private void SetPortable(Boolean isPortable)
        {
            _options.checkBoxDesktopShortcut.Enabled = !isPortable;
            _options.checkBoxStartMenuShortcut.Enabled = !isPortable;
            _options.checkBoxQuickLaunchShortcut.Enabled = !isPortable;
            // Set first, so that leaving a stand-alone install restores the shortcut choices below.
            Installer.Config.IsPortableInstall = isPortable;
            if (isPortable)
            {
                _options.checkBoxDesktopShortcut.Checked = false;
                _options.checkBoxStartMenuShortcut.Checked = false;
                _options.checkBoxQuickLaunchShortcut.Checked = false;
            }
            else
            {
                // Leaving portable mode re-runs the upgrade logic with the current upgrade flag,
                // so existing shortcuts are checked and locked again.
                UpdateInstallTypeIndicator(Installer.Config.IsUpgrade);
            }
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close. The install paths end the process with
            // Environment.Exit rather than Close.
            if (MessageBox.Show("FluffyApp has not finished installing. Are you sure you want to quit the installation?", "FluffyApp", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                Console.WriteLine("Installer closed by user. Exiting...");
            }
        }

        private void linkLabelLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A fresh license window is created for every click.
            var licenseForm = new FormLicense();
            licenseForm.ShowDialog();
        }

        private void linkOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reuses the same dialog. A form shown with ShowDialog is hidden, not disposed, when
            // it closes, so it can be opened again with its values intact.
            _options.ShowDialog();
        }

        private void ShowInstallingScreen()
        {
            // Hide stuff we dont need
            labelLicenseMessage.Visible = false;
            linkLabelLicense.Visible = false;
            linkOptions.Visible = false;

            // Disable buttons
            buttonInstall.Enabled = false;

            // Update text
            buttonInstall.Text = "Just a moment...";
            // Removes the shield so it doesn't appear next to the waiting text.
            if (_installButtonHasShield)
            {
                Installer.SetButtonElevationIndicator(false, buttonInstall);
            }
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            RunInstall();
        }

        /// <summary>
        /// Runs one install attempt. It may be entered from the button, from silent mode, or in the
        /// elevated child.
        /// </summary>
        private void RunInstall()
        {
            // Configure config: the shortcuts are those checked now, not on an earlier try
            Installer.Config.TargetExecutableShortcuts = InstallinatorConfig.ShortcutLocations.None;
            if (_options.checkBoxDesktopShortcut.Checked)
                Installer.Config.TargetExecutableShortcuts |= InstallinatorConfig.ShortcutLocations.Desktop;
            if (_options.checkBoxStartMenuShortcut.Checked)
                Installer.Config.TargetExecutableShortcuts |= InstallinatorConfig.ShortcutLocations.StartMenu;
            if (_options.checkBoxQuickLaunchShortcut.Checked)
                Installer.Config.TargetExecutableShortcuts |= InstallinatorConfig.ShortcutLocations.QuickLaunch;
            // The path is used exactly as typed in the options box.
            Installer.Config.InstallPath = _options.textBoxPath.Text;

            if (_wasUpgrade && Installer.Config.IsUpgrade == false)
            {
                Console.WriteLine("Install type changed from upgrade to install.");
            }

            Console.WriteLine("Running install...");

            // Only entries whose extension contains "pdb", such as "x.pdb", are deleted. Other
            // listed files are left for the new copy to overwrite, and failures are ignored.
            if (Directory.Exists(Installer.Config.InstallPath) && File.Exists(Path.Combine(Installer.Config.InstallPath, "touninstall")))
            {
                var filesToUninstall = File.ReadAllLines(Path.Combine(Installer.Config.InstallPath, "touninstall"));
                foreach (var fileName in filesToUninstall)
                {
                    try
                    {
                        if (File.Exists(fileName) && Path.GetExtension(fileName).Contains("pdb"))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch { }
                }
            }

            // The child receives the current config serialized into its command line, so it
            // installs the same path and shortcuts without showing the UI.
            if (Installer.InstallPathNeedsElevation())
            {
                var process = new Process();
                var processStartInfo = new ProcessStartInfo();

                processStartInfo.FileName = Process.GetCurrentProcess().MainModule.FileName;
                processStartInfo.UseShellExecute = true;
                processStartInfo.Verb = "runas";
                processStartInfo.Arguments = "/continuefromelevation " + InstallinatorConfigPasser.ConfigToConsoleParameters(Installer.Config);

                process.StartInfo = processStartInfo;

                Installer.Log("Need to elevate, prompting for elevation...");

                var success = true;
                try
                {
                    // If the elevation prompt is declined, Start throws; the catch below then
                    // marks the attempt as unsuccessful.
                    success = process.Start();
                    if (success)
                    {
                        // The waiting screen is shown only once the child has started, and the UI
                        // thread then blocks until the child ends.
                        ShowInstallingScreen();

                        Installer.Log("Waiting for elevated process to complete.");
                        process.WaitForExit();
                        Installer.Log("Elevated process complete.");
                        // The elevated copy has told the user why it failed; nothing more is set up.
                        if (process.ExitCode != 0)
                            Environment.Exit(process.ExitCode);
                    }
                }
                catch
                {
                    success = false;
                }
                // Returns before ShowInstallingScreen has run, so the window stays usable for
                // another attempt.
                if (!success)
                {
                    Installer.Log("User did not accept.");
                    return;
                }
            }
            else
            {
                ShowInstallingScreen();
                try
                {
                    // Only InvalidOperationException is reported as a bad path; other exceptions
                    // propagate.
                    Installer.CreateInstallDirectory();
                }
                catch (InvalidOperationException)
                {
                    MessageBox.Show("The install path provided is invalid.", "FluffyApp Installer",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(1);
                    return;
                }

                try
                {
                    Installer.CreateFiles(Resources.Files);
                }
                catch (IOException)
                {
                    MessageBox.Show("Couldn't write files. Try closing FluffyApp if it's open, then running the install again.", "FluffyApp Installer",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(1);
                    return;
                }

                // Portable installs write no manifest. Each one written lists itself first among
                // the files, then the folders.
                if (Installer.Config.IsPortableInstall == false)
                {
                    var fileName = Path.Combine(Installer.Config.InstallPath, "touninstall");
                    Installer.FilesCreated.Add(fileName);
                    using (StreamWriter write = new StreamWriter(fileName))
                    {
                        foreach (var file in Installer.FilesCreated)
                        {
                            write.WriteLine(file);
                        }

                        // Sort from longest to shortest (bottom up order guaranteed to delete deepest folders first)
                        Installer.FoldersCreated.Sort((x, y) => y.Length.CompareTo(x.Length));

                        foreach (var folder in Installer.FoldersCreated)
                        {
                            write.WriteLine(folder);
                        }
                    }
                }
            }

            // The child ends here with code 0. The parent, waiting in WaitForExit, then continues
            // past this check, so the steps below run only in an unelevated or non-child process.
            if (_continuingFromElevation)
            {
                Environment.Exit(0);
            }

            // Only per-user installs get registry state, shortcuts and an uninstall entry; a
            // stand-alone copy leaves none of them.
            if (Installer.Config.IsPortableInstall == false)
            {
                Installer.CreateRegistryPathStore();

                Installer.CreateShortcuts();

                String uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Uploadinator";
                // Created under CurrentUser. CreateSubKey opens the key if it already exists, so
                // an upgrade overwrites the same values.
                RegistryKey addRemoveKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(uninstallKey);
                addRemoveKey.SetValue("DisplayIcon", "\"" + Installer.GetTargetExecutablePath() + "\",0");
                addRemoveKey.SetValue("DisplayName", "FluffyApp");
                addRemoveKey.SetValue("DisplayVersion", Installer.Config.DisplayVersion);
                addRemoveKey.SetValue("InstallLocation", Installer.Config.InstallPath);
                addRemoveKey.SetValue("NoModify", 1);
                addRemoveKey.SetValue("NoRepair", 1);
                addRemoveKey.SetValue("Publisher", "Example Publisher");
                // Uninstalling runs the installed executable with /uninstall.
                addRemoveKey.SetValue("UninstallString", "\"" + Installer.GetTargetExecutablePath() + "\" /uninstall");
                addRemoveKey.SetValue("URLInfoAbout", "http://product.example/support");
                addRemoveKey.SetValue("URLUpdateInfo", "http://product.example/");
                // For InternalVersion 3.0.4, this stores VersionMajor 3 and VersionMinor 0.
                addRemoveKey.SetValue("VersionMajor", Installer.Config.InternalVersion.Major);
                addRemoveKey.SetValue("VersionMinor", Installer.Config.InternalVersion.Minor);
            }

            Console.WriteLine("Installation complete! Exiting and running app...");

            // Starts the installed app, then ends this process directly.
            Process.Start(Installer.GetTargetExecutablePath());

            Environment.Exit(0);
        }
    }
}
