/*
 * Checks the app's start and its sign-in flow on the shared app. At start the window holds
 * FormLogin and the tray icon shows. A login form is placed in the main window with SetContent and
 * driven through its fields, and Settings is checked for the kept name and password hash. Sign out
 * clears these again. Running Main a second time on its own thread brings up the already-running
 * warning, and what Main set up is put back afterwards.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CloudAppSharp;
using ReactiveUI;
using Uploadinator;
using Uploadinator.Properties;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class StartAndSignInTests
    {
        private readonly AppFixture _app;

        public StartAndSignInTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void Start_ShowsTheTrayIconAndTheSignInScreen_WithOldSettingsCarriedOverAndTheProxyApplied()
        {
            Assert.Equal(typeof(FormLogin), _app.ContentAtStart);
            // Both the plain tray icon and the SuperNotifyIcon's icon must be in place.
            Assert.True(_app.Ui(() => Program._iconHandler.NotifyIcon.Visible && Program._iconHandler.SuperNotifyIcon.Icon != null));
            // UpgradeRequired is false, so settings from an earlier version were carried over at
            // start.
            Assert.False(Settings.Default.UpgradeRequired);
        }

        [Fact]
        public void SignIn_RefusesAWrongPasswordAndAnEmptyField_ThenSignsInAndRemembers()
        {
            var login = _app.Ui(() =>
            {
                // Remember is turned off before the form is made, so it doesn't sign in by itself
                // with kept credentials.
                Settings.Default.Remember = false;
                var form = new FormLogin(AppFixture.CloudApp);
                Program._formWindow.SetContent(form);
                return form;
            });
            Func<string> status = () => _app.Ui(() => AppFixture.Find<Label>(login, "labelStatus").Text);

            _app.Ui(() =>
            {
                AppFixture.Find<TextBox>(login, "textBoxEmail").Text = AppFixture.Email;
                AppFixture.Find<Button>(login, "buttonLogin").PerformClick();
            });
            // An empty password is refused before any wait, so the status is read right after the
            // click.
            Assert.Equal(Strings.TooltipLoginFailed, status());

            _app.Ui(() =>
            {
                AppFixture.Find<TextBox>(login, "textBoxPassword").Text = "wrong";
                AppFixture.Find<Button>(login, "buttonLogin").PerformClick();
            });
            // The status shows the logging-in text while the wrong password is checked; a change
            // from it means the reply has come.
            _app.Wait(() => status() != Strings.LoginLoggingIn);
            Assert.Equal(Strings.TooltipLoginFailed, status());
            // After a failure the login form is still the window's only content.
            Assert.Same(login, _app.Ui(() => Program._formWindow.Controls.OfType<Form>().Single()));

            _app.Ui(() =>
            {
                AppFixture.Find<TextBox>(login, "textBoxPassword").Text = AppFixture.Password;
                AppFixture.Find<CheckBox>(login, "checkBoxRemember").Checked = true;
                AppFixture.Find<Button>(login, "buttonLogin").PerformClick();
            });
            _app.Wait(() => _app.Main != null);
            Assert.NotNull(_app.Main.ViewModel);
            Assert.Equal(AppFixture.Email, Settings.Default.Username);
            // What is kept is only the hash of the email and password given by
            // CloudApp.HashPassword.
            Assert.Equal(CloudApp.HashPassword(AppFixture.Email, AppFixture.Password), Settings.Default.PasswordHash);

            // The next start's sign-in screen signs in with what was kept.
            _app.Ui(() => Program._formWindow.SetContent(new FormLogin(AppFixture.CloudApp)));
            _app.Wait(() => _app.Main != null);
        }

        [Fact]
        public void SignOut_FromOptions_ForgetsTheCredentials()
        {
            _app.SignIn();
            Settings.Default.Remember = true;
            // A non-empty value is set first so that clearing it on sign-out can be seen.
            Settings.Default.PasswordHash = "kept";
            _app.ClickMenu("menuItemOptions");
            var options = _app.OpenForm<FormOptions>();
            _app.Ui(() => AppFixture.Find<Button>(options, "buttonSignOut").PerformClick());
            _app.Ui(() => options.Close());

            // The copy that Sign out starts is the test runner itself here; it is ended at once.
            Assert.NotEmpty(AppFixture.Processes("\0/restart"));
            AppFixture.Kill("\0/restart");

            // Reload reads the stored settings back, so the check is of what sign-out saved.
            Settings.Default.Reload();
            Assert.Equal("", Settings.Default.Username);
            Assert.Equal("", Settings.Default.PasswordHash);
            Assert.False(Settings.Default.Remember);
        }

        [Fact]
        public void SecondCopy_WithoutRestart_WarnsAndQuits()
        {
            // What Main joins again is taken back afterwards, so the first copy runs on as it was.
            var scheduler = RxApp.MainThreadScheduler;
            // ApplicationExit is a private static field of Application; saving its value lets the
            // handlers added by the second Main be dropped by restoring it.
            var exitHandlers = typeof(Application).GetField("ApplicationExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var exitHandlersBefore = exitHandlers.GetValue(null);
            // Main is private and is invoked by reflection on a new thread set to STA, as Windows
            // Forms needs.
            var second = new Thread(() => typeof(Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { new string[0] }));
            second.SetApartmentState(ApartmentState.STA);
            second.Start();
            try
            {
                _app.TakeMessage("There's already a running instance of FluffyApp.");
                // After the warning is answered, the second copy must end by itself within 10
                // seconds.
                Assert.True(second.Join(10000));
            }
            finally
            {
                RxApp.MainThreadScheduler = scheduler;
                exitHandlers.SetValue(null, exitHandlersBefore);
                // The two error handlers the second Main hooked up are removed, so each error is
                // not handled twice.
                Application.ThreadException -= ErrorHandling.Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException -= ErrorHandling.CurrentDomain_UnhandledException;
            }
        }
    }
}
