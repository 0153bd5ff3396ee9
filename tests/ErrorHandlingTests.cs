/*
 * Checks how ErrorHandling.TryHandleException sorts exceptions. Connection-level WebException
 * statuses become a tray balloon and count as handled. HTTP status errors and other exceptions are
 * returned as unhandled. An exception that reaches Application.OnThreadException opens
 * FormException and is written to the log. Calls that touch UI run on the app's UI thread through
 * the shared AppFixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Uploadinator;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class ErrorHandlingTests
    {
        private readonly AppFixture _app;

        public ErrorHandlingTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ConnectionFailure_IsShownAsABalloon()
        {
            // Nothing listens on port 1.
            var error = Assert.Throws<WebException>(() => WebRequest.Create("http://127.0.0.1:1/").GetResponse());
            // A real refused connection supplies the exception, so its status is whatever the
            // network layer reports rather than one chosen by the test.
            Assert.True(_app.Ui(() => ErrorHandling.TryHandleException(error)));
            _app.TakeBalloon(Strings.ErrorCloudAppConnection);
        }

        [Theory]
        [InlineData(WebExceptionStatus.Timeout, "ErrorCloudAppTimeout")]
        [InlineData(WebExceptionStatus.NameResolutionFailure, "ErrorNameResolution")]
        [InlineData(WebExceptionStatus.ProxyNameResolutionFailure, "ErrorProxyFailure")]
        public void ConnectionLevelErrors_AreHandledWithTheirMessage(WebExceptionStatus status, string message)
        {
            Assert.True(_app.Ui(() => ErrorHandling.TryHandleException(new WebException("failed", status))));
            // The attribute can only pass a property name, so the expected text is read from
            // Strings through reflection, looking in non-public static members.
            _app.TakeBalloon((string)typeof(Strings).GetProperty(message, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void HttpStatusAndOtherErrors_AreLeftToTheCaller()
        {
            // An item that doesn't exist on the service gives a ProtocolError, the HTTP-status
            // case that is left to the caller.
            var notFound = Assert.Throws<WebException>(() => WebRequest.Create(CloudAppSharp.CloudAppService.BaseUrl + "no-such-item").GetResponse());
            Assert.Equal(WebExceptionStatus.ProtocolError, notFound.Status);
            Assert.False(ErrorHandling.TryHandleException(notFound, false));
            Assert.False(ErrorHandling.TryHandleException(new InvalidOperationException(), false));
        }

        [Fact]
        public void UnhandledError_OpensTheErrorDialogWithItsCode_AndIsLogged()
        {
            var error = new InvalidOperationException("Something unexpected " + Guid.NewGuid());
            // Post queues the call on the UI thread and returns at once, so the test can go on to
            // wait for the dialog it opens.
            _app.Post(() => Application.OnThreadException(error));
            var dialog = _app.OpenForm<FormException>();

            var text = _app.Ui(() => AppFixture.Find<LinkLabel>(dialog, "linkLabelMessage").Text);
            // The dialog quotes the error code, which is computed here from the same exception.
            Assert.Contains("\"" + ErrorHandling.GetErrorCode(error) + "\"", text);
            Assert.Contains(Strings.ExceptionLogSubmitted, text);
            Assert.Contains(Strings.ExceptionMessageSafe, text);
            Assert.Contains(error.Message, File.ReadAllText(ErrorHandling.LogPath));

            _app.Ui(() => AppFixture.Find<Button>(dialog, "buttonClose").PerformClick());
            // Waiting until no FormException is open keeps the dialog from leaking into later
            // tests.
            _app.Wait(() => !Application.OpenForms.OfType<FormException>().Any());
        }
    }
}
