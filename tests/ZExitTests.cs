using System;
using System.Linq;
using System.Windows.Forms;
using Uploadinator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs last: it ends the app. xunit runs the classes of a collection in the order of their
    /// files, hence this file's name.
    /// </summary>
    [Collection("App")]
    public class ExitTests
    {
        private readonly AppFixture _app;

        public ExitTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void Exit_FatalError_EndsTheProgram()
        {
            var error = new InvalidOperationException("Fatal");
            _app.Post(() => ErrorHandling.CurrentDomain_UnhandledException(null, new UnhandledExceptionEventArgs(error, true)));
            var dialog = _app.WaitFor(() => Application.OpenForms.OfType<FormException>().FirstOrDefault(x => AppFixture.Field<bool>(x, "_isFatal")));
            Assert.Contains(Strings.ExceptionMessageFatal, _app.Ui(() => AppFixture.Find<LinkLabel>(dialog, "linkLabelMessage").Text));
            Assert.Empty(_app.Ui(() => dialog.Controls.Find("buttonClose", true)));

            // Mono's Application.Exit from within the dialog's own loop closes every window but
            // ends only that loop, so the closed windows are what is seen.
            _app.Post(() => AppFixture.Find<Button>(dialog, "buttonExit").PerformClick());
            _app.Wait(() => Program._formWindow.IsDisposed && dialog.IsDisposed, direct: true);
        }
    }
}
