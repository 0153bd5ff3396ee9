/*
 * Signs the user in to CloudApp, either from the typed e-mail and password or, when all three
 * saved settings are filled in, by itself once the form loads. Both paths go through SignIn, which
 * stores the attempt's e-mail and hash in fields, disables the inputs and starts the asynchronous
 * connect. CloudApp_ConnectionCompleted then reads those fields back to save settings and move on,
 * or shows a failure. The handler is attached in the constructor and detached when the form is
 * disposed, because the CloudApp instance is passed in from outside.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CloudAppSharp;
using Uploadinator.Properties;

namespace Uploadinator
{
    /// <summary>
    /// The sign-in screen. A successful sign-in keeps the e-mail (and, with Remember me, the
    /// password hash) and moves on to the items; with saved credentials it signs in at once.
    /// </summary>
    public partial class FormLogin : Form
    {
        private readonly CloudApp _cloudApp;
        /// <summary>
        /// The e-mail and hash of the attempt in flight, so the completion handler saves what was
        /// actually sent; on the saved-credentials path the text boxes don't hold the hash at all.
        /// </summary>
        private string _email;
        private string _passwordHash;
        /// <summary>
        /// Chooses which failure message the completion handler shows.
        /// </summary>
        private bool _usingSavedCredentials;

        public FormLogin(CloudApp cloudApp)
        {
            _cloudApp = cloudApp;

            InitializeComponent();
            labelHeading.Text = Strings.LoginHeading;
            labelEmail.Text = Strings.LoginEmail;
            labelPassword.Text = Strings.LoginPassword;
            checkBoxRemember.Text = Strings.LoginRemember;
            buttonLogin.Text = Strings.Login;
            linkLabelNoAccount.Text = Strings.LoginNoAccount;
            Helpers.LinkifyText(linkLabelTerms, Strings.LoginTerms, Strings.LoginTermsLink);
            labelStatus.Text = "";

            // Pre-filled from the last successful sign-in, which writes Username on success.
            textBoxEmail.Text = Settings.Default.Username;
            checkBoxRemember.Checked = Settings.Default.Remember;

            _cloudApp.ConnectionCompleted += CloudApp_ConnectionCompleted;
            // Detaching keeps the shared CloudApp from calling into this form after it is gone.
            Disposed += (sender, e) => _cloudApp.ConnectionCompleted -= CloudApp_ConnectionCompleted;

            // If any of the three is missing, nothing starts and the form waits for the button;
            // the sign-in runs when the form loads, not in the constructor.
            if (Settings.Default.Remember && Settings.Default.Username != "" && Settings.Default.PasswordHash != "")
            {
                Load += (sender, e) =>
                {
                    _usingSavedCredentials = true;
                    // The saved value is already a hash and is passed through without hashing it
                    // again.
                    SignIn(Settings.Default.Username, Settings.Default.PasswordHash);
                };
            }
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // Only the e-mail is trimmed, so "  " counts as empty; the password is used exactly as
            // typed.
            var email = textBoxEmail.Text.Trim();
            if (email == "" || textBoxPassword.Text == "")
            {
                ShowFailure(Strings.TooltipLoginFailed);
                return;
            }

            _usingSavedCredentials = false;
            // The hash is built from the trimmed e-mail and the password, and only the hash is
            // passed on and kept.
            SignIn(email, CloudApp.HashPassword(email, textBoxPassword.Text));
        }

        private void SignIn(string email, string passwordHash)
        {
            _email = email;
            _passwordHash = passwordHash;
            SetBusy(true);
            labelStatus.Text = Strings.LoginLoggingIn;
            _cloudApp.ConnectAsync(email, passwordHash);
        }

        private void CloudApp_ConnectionCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Inputs come back on either outcome, so the user can retry after a failure.
            SetBusy(false);

            if (e.Error != null)
            {
                // A connection failure gets its balloon; the screen says the sign-in failed either
                // way.
                ErrorHandling.TryHandleException(e.Error);
                // Settings are left untouched on failure, so a saved hash stays in place.
                ShowFailure(_usingSavedCredentials ? Strings.ErrorSavedCredentials : Strings.TooltipLoginFailed);
                return;
            }

            // Reached only on success; the e-mail shown next time is the one that worked.
            Settings.Default.Username = _email;
            Settings.Default.Remember = checkBoxRemember.Checked;
            // Unticking Remember clears any stored hash. The box is disabled while busy, so this
            // is its value at the time of sign-in.
            Settings.Default.PasswordHash = checkBoxRemember.Checked ? _passwordHash : "";
            Settings.Default.Save();

            Program.NavigateTo(new FormMain());
        }

        private void ShowFailure(string message)
        {
            labelStatus.Text = message;
            // Shown just below the password box for 3000 ms, alongside the status label.
            toolTip.Show(message, textBoxPassword, 0, textBoxPassword.Height, 3000);
        }

        private void SetBusy(bool busy)
        {
            // One chained assignment, so all four inputs always share the same state.
            textBoxEmail.Enabled = textBoxPassword.Enabled = checkBoxRemember.Enabled = buttonLogin.Enabled = !busy;
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenWebsite.MyCloudApp();
        }
    }
}
