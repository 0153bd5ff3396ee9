/*
 * Offers to download and run the .NET runtime's web installer, keeps a copy in the temp folder,
 * and reports the outcome through InstallResult. A click on Download calls TryDownloadAndInstall.
 * If no copy whose MD5 matches InstallerHash is on disk, that method starts an asynchronous
 * WebClient download. The download's completion handler checks the hash again and calls
 * TryDownloadAndInstall a second time, which now finds a matching file and runs it. _installerPath
 * is the state these steps share, so a renamed download target is still the file that gets hashed
 * and launched.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace UploadinatorInstaller
{
    public partial class FormDownloadNet45 : Form
    {
        private const string InstallerUrl = @"http://download.microsoft.com/download/7/4/0/74078A56-A3A1-492D-BBA9-865684B83C1B/NDP451-KB2859818-Web.exe";
        private const string InstallerFileName = @"NDP451-KB2859818-Web.exe";
        /// <summary>
        /// Uppercase hex MD5 digest, with no dashes, that VerifyInstallerHash compares against.
        /// Both a leftover copy and a fresh download must match it.
        /// </summary>
        private const string InstallerHash = @"24281F84C5521204E4454207F3BECF96";
        /// <summary>
        /// The installer's outcome, stored in InstallResult once its exit code is known.
        /// </summary>
        public enum Result
        {
            Success,
            Failed,
            RestartRequired
        }
        /// <summary>
        /// Failed until the .NET installer reports success, so a dialog closed before that stops
        /// the install.
        /// </summary>
        public Result InstallResult { get; private set; } = Result.Failed;

        /// <summary>
        /// Where the installer is downloaded to. A stale copy that can't be deleted moves it to a
        /// unique name, which the later steps keep using.
        /// </summary>
        private string _installerPath = Path.GetTempPath() + InstallerFileName;

        public FormDownloadNet45()
        {
            InitializeComponent();
            // Stays hidden until the first progress event makes it visible.
            label2.Visible = false;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Stays disabled so that repeated clicks can't start parallel downloads. Retries go
            // through the completion handler, not this button.
            button1.Enabled = false;
            TryDownloadAndInstall();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("Are you sure you want to cancel? This will also cancel FluffyApp installation.", "FluffyApp Installer",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // Ends the whole application, not only this dialog.
                Application.Exit();
            }
        }

        private void TryDownloadAndInstall()
        {
            var alreadyDownloaded = false;
            // Local copy of the target path; it is reassigned below when a stale file can't be
            // removed.
            var path = _installerPath;

            if (File.Exists(path))
            {
                // A file left from an earlier run is reused only if its digest matches. Otherwise
                // it is deleted or bypassed.
                if (VerifyInstallerHash(path))
                {
                    // Exists and is downloaded already
                    alreadyDownloaded = true;
                }
                else
                {
                    var deleteSucceeded = false;
                    try
                    {
                        File.Delete(path);
                        deleteSucceeded = true;
                    }
                    catch { }
                    if (!deleteSucceeded)
                    {
                        // When the delete fails (for example, the file is locked), a GUID is put
                        // in front of the file name so the download gets a fresh name. The field
                        // is updated too, so the completion handler hashes the same file.
                        path = _installerPath = Path.GetTempPath() + Guid.NewGuid() + InstallerFileName;
                    }
                }
            }

            if (!alreadyDownloaded)
            {
                var webClient = new WebClient();

                webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
                webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;

                // Returns at once. When the download finishes, webClient_DownloadFileCompleted
                // calls this method again, and that call takes the else branch because the file
                // now exists and matches.
                webClient.DownloadFileAsync(new Uri(InstallerUrl), path);
            }
            else
            {
                label2.Text = "Download complete, launching .NET installer...";
                // Cancel is disabled once the installer is about to run.
                button2.Enabled = false;

                var startInfo = new ProcessStartInfo();
                startInfo.Arguments = "/norestart /passive /showrmui /ChainingPackage FluffyAppInstaller";
                startInfo.FileName = path;

                using (Process process = Process.Start(startInfo))
                {
                    // Blocks the UI thread until the installer process exits.
                    process.WaitForExit();
                    switch (process.ExitCode)
                    {
                        case 0:
                            InstallResult = Result.Success;
                            break;
                        case 1602:
                        case 1603:
                        default:
                            // User cancelled, installation failed or an unlisted code
                            InstallResult = Result.Failed;
                            MessageBox.Show(".NET installation failed. Cannot continue.");
                            break;
                        case 3010:
                        case 1641:
                            // Reboot required
                            InstallResult = Result.RestartRequired;
                            MessageBox.Show(".NET installation succeeded, but it requires a PC restart to complete.");
                            break;
                        // Shows its own message but leaves InstallResult at its initial Failed
                        // value.
                        case 5100:
                            MessageBox.Show("Your system does not meet minimum requirements. Cannot continue.");
                            break;
                    }

                    // Reached for every exit code, so the dialog always closes after one installer
                    // run.
                    Close();
                }
            }
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A download whose content doesn't match the expected hash counts as failed.
            if (!e.Cancelled && e.Error == null && VerifyInstallerHash(_installerPath))
            {
                label2.Text = "Download complete, launching .NET installer...";

                TryDownloadAndInstall();
            }
            else
            {
                label2.Text = "Download failed";

                var result = MessageBox.Show("Something went wrong. Retry?", "FluffyApp Installer",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // On a retry the bad file fails the hash check, so it is deleted or renamed
                    // before the new download starts.
                    TryDownloadAndInstall();
                }
                else
                {
                    Application.Exit();
                }
            }
        }

        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (label2.Visible == false)
                label2.Visible = true;

            label2.Text = String.Format("{0} / {1} bytes downloaded", e.BytesReceived, e.TotalBytesToReceive);
            // ProgressPercentage runs from 0 to 100, the same as the progress bar's default range.
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Reads the whole file into memory and hashes it with MD5. BitConverter produces
        /// "AB-CD-…", so the dashes are stripped to get the uppercase form, which is then compared
        /// case-sensitively with InstallerHash.
        /// </summary>
        private Boolean VerifyInstallerHash(String path)
        {
            Byte[] hash = null;
            using (MD5 md5 = MD5.Create())
                hash = md5.ComputeHash(File.ReadAllBytes(path));
            String hashLocal = BitConverter.ToString(hash).Replace("-", "");
            return hashLocal == InstallerHash;
        }
    }
}
