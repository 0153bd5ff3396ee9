/*
 * Sends content to a CloudApp account as bookmarks, picked files, zipped file sets, streams,
 * clipboard data, screen regions or text. Every upload route writes its content to a local file if
 * needed and ends in UploadFile. UploadFile creates one async uploader, wires its progress and
 * completion events, and starts sending once the uploader reports Ready. The flags IsUploading,
 * IsBookmarking and RegionOpened gate new requests, and IsBusy is derived from the first two.
 * Finished bookmarks and successful, uncancelled uploads are pushed through ItemAdded, and known
 * upload failures become a balloon warning.
 */
using CloudAppSharp;
using ReactiveUI;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Uploadinator
{
    public class DropAdder : ReactiveObject
    {
        /// <summary>
        /// UploadStarted receives the path actually being sent, which for several files is the
        /// temporary zip rather than any chosen file.
        /// </summary>
        public delegate void DropAdderUploadStartedHandler(string filePath);
        public event DropAdderUploadStartedHandler UploadStarted;
        public event CloudAppUploadCompletedEventHandler UploadCompleted;

        private CloudApp _cloudApp;
        private CloudAppAsyncUploader _asyncUploader;

        public DropAdder(CloudApp cloudApp)
        {
            _cloudApp = cloudApp;

            // Whenever IsUploading turns false, whether on completion, StopUpload or the reset in
            // UploadFiles, the displayed path is cleared so no stale name remains.
            this.WhenAnyValue(x => x.IsUploading)
                .Subscribe(x =>
                {
                    if (!x)
                        UploadingPath = null;
                });

            // IsBusy is true when either flag is true, e.g. bookmarking true and uploading false
            // gives true; RegionOpened is not part of it.
            var isBusyObservable = this.WhenAny(x => x.IsBookmarking, x => x.IsUploading, (a, b) => a.GetValue() || b.GetValue());
            this._IsBusy = isBusyObservable.ToProperty(this, x => x.IsBusy);
        }

        private bool _isBookmarking;

        public bool IsBookmarking
        {
            get { return _isBookmarking; }
            set { this.RaiseAndSetIfChanged(ref _isBookmarking, value); }
        }

        private bool _isUploading;

        public bool IsUploading
        {
            get { return _isUploading; }
            set { this.RaiseAndSetIfChanged(ref _isUploading, value); }
        }

        private readonly ObservableAsPropertyHelper<bool> _IsBusy;

        public bool IsBusy
        {
            get { return this._IsBusy.Value; }
        }

        /// <summary>
        /// An open region editor blocks every upload route that checks this, so the editor's close
        /// handler must clear RegionOpened before uploading its capture.
        /// </summary>
        private bool ShouldDisallowUploads()
        {
            return IsUploading || RegionOpened;
        }

        private int _uploadProgress;

        public int UploadProgress
        {
            get { return _uploadProgress; }
            set { this.RaiseAndSetIfChanged(ref _uploadProgress, value); }
        }

        private bool _regionOpened = false;

        public bool RegionOpened
        {
            get { return _regionOpened; }
            set { this.RaiseAndSetIfChanged(ref _regionOpened, value); }
        }

        private string _uploadingPath;

        public string UploadingPath
        {
            get { return _uploadingPath; }
            set { this.RaiseAndSetIfChanged(ref _uploadingPath, value); }
        }

        private Subject<CloudAppItem> _itemAdded = new Subject<CloudAppItem>();
        public IObservable<CloudAppItem> ItemAdded => _itemAdded;

        /// <summary>
        /// The bookmark call runs on a task so the caller is not blocked, and a null name falls
        /// back to the URL. Because emission happens in finally and only for a non-null result, a
        /// handled failure just clears IsBookmarking and emits nothing.
        /// </summary>
        public async void AddBookmark(string url, string name = null)
        {
            if (ShouldDisallowUploads())
                return;

            if (name == null)
                name = url;

            IsBookmarking = true;
            CloudAppItem bookmark = null;
            try
            {
                bookmark = await Task.Factory.StartNew(() => _cloudApp.AddBookmark(url, name));
            }
            catch (Exception exc)
            {
                if (!ErrorHandling.TryHandleException(exc))
                    throw;
            }
            finally
            {
                IsBookmarking = false;

                if (bookmark != null)
                    _itemAdded.OnNext(bookmark);
            }
        }

        public void UploadDialog()
        {
            if (ShouldDisallowUploads())
                return;

            // One chosen file is uploaded as is, several are zipped into one archive, and
            // cancelling the dialog does nothing.
            using (var ofd = new OpenFileDialog()) {
                ofd.Multiselect = true;
                ofd.Title = "Select file(s) to upload...";
                if (ofd.ShowDialog() == DialogResult.OK) {
                    if (ofd.FileNames.Length == 1)
                        UploadFile(ofd.FileNames[0]);
                    else
                        UploadFiles(ofd.FileNames);
                }
            }
        }

        public void UploadFile(string path)
        {
            if (ShouldDisallowUploads())
                return;

            // IsUploading is set before the uploader exists so that any request arriving meanwhile
            // is refused by ShouldDisallowUploads.
            IsUploading = true;

            UploadingPath = path;
            UploadProgress = 0;

            if (_asyncUploader != null && _asyncUploader.IsBusy)
                throw new InvalidOperationException("Only one upload should be active at any given time!");
            _asyncUploader = new CloudAppAsyncUploader(_cloudApp, path);
            _asyncUploader.ProgressChanged += UploadAsyncProgressChanged;
            _asyncUploader.Completed += UploadAsyncCompleted;

            // Sending starts only from the Ready handler, so nothing is transmitted until the
            // uploader signals it is prepared.
            _asyncUploader.Ready += (sender, e) =>
            {
                _asyncUploader.Upload();
            };

            UploadStarted?.Invoke(path);
        }

        public void StopUpload()
        {
            // Does nothing if no uploader was ever created; otherwise it cancels it and lowers
            // IsUploading, which also clears UploadingPath.
            if (_asyncUploader != null) {
                _asyncUploader.Cancel();
                IsUploading = false;
            }
        }

        public void UploadFiles(string[] files)
        {
            if (ShouldDisallowUploads())
                return;

            // Raised during zipping so that other requests are refused while the archive is built.
            IsUploading = true;

            // The archive name is fixed, so each multi-file upload overwrites the previous
            // Files.zip in the temp folder.
            string zipPath = Path.Combine(Path.GetTempPath(), "Files.zip");
            try {
                using (ZipStorer zip = ZipStorer.Create(zipPath)) {
                    foreach (string f in files) {
                        // Folders are added with their contents, and plain files are added at the
                        // archive root under their bare file name.
                        if (Directory.Exists(f))
                            zip.AddDirectory(ZipStorer.Compression.Deflate, f);
                        else
                            zip.AddFile(ZipStorer.Compression.Deflate, f, Path.GetFileName(f));
                    }
                }
            } finally {
                // Must be reset first, because UploadFile returns without uploading while
                // IsUploading is true. A file that can't be zipped resets it too.
                IsUploading = false;
            }
            // Not reached if zipping threw, because the exception propagates after the finally
            // block has reset the flag.
            UploadFile(zipPath);
        }

        public void UploadStream(Stream stream, string filename)
        {
            if (ShouldDisallowUploads())
                return;

            // Let's sanitize the filename first.
            var invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            // All invalid characters are escaped into one character class and stripped, so on
            // Windows "a:b?.png" becomes "ab.png".
            var invalidRegex = new System.Text.RegularExpressions.Regex(string.Format("[{0}]", System.Text.RegularExpressions.Regex.Escape(invalidChars)));
            filename = invalidRegex.Replace(filename, "");

            // Save the file and upload it normally.
            string temp = Path.Combine(PluginResult.TempPath, filename);
            // A file of the same name already in the temp folder is overwritten.
            using (Stream file = File.Create(temp)) {
                Helpers.CopyStream(stream, file);
            }

            UploadFile(temp);
        }

        public void UploadClipboard()
        {
            if (ShouldDisallowUploads())
                return;

            IDataObject data = Clipboard.GetDataObject();
            // Bitmap data takes priority over text, and a clipboard with neither uploads nothing.
            if (data.GetDataPresent(DataFormats.Bitmap)) {
                // The image is disposed only after UploadImage returns, which is safe because
                // UploadImage has already saved it to disk.
                using (Image image = (Image)data.GetData(DataFormats.Bitmap, true))
                    UploadImage(image);
            } else if (data.GetDataPresent(DataFormats.Text)) {
                UploadText((String)data.GetData(DataFormats.Text, true));
            }
        }

        public void UploadRegion()
        {
            if (ShouldDisallowUploads() || RegionOpened)
                return;
            RegionOpened = true;

            // The editor is shown non-modally, so this method returns at once and the upload
            // happens later, when the form closes.
            FormRegion regionEditor = new FormRegion();
            regionEditor.Show();
            regionEditor.FormClosing += (sender, e) =>
            {
                // Must come before UploadImage, otherwise ShouldDisallowUploads would still see
                // the editor as open and silently skip the upload.
                RegionOpened = false;

                // A null Result uploads nothing; any bitmap that is returned is disposed after it
                // has been saved.
                using (Bitmap result = regionEditor.Result)
                    if (result != null)
                        UploadImage(result);
            };
        }

        private void UploadImage(Image image)
        {
            // The image is saved as PNG under the name produced by AppendTimeToName for
            // "Image.png" in the plugin temp folder.
            string path = TempTimeAppendedPath("Image.png");
            image.Save(path, ImageFormat.Png);
            UploadFile(path);
        }

        /// <summary>
        /// This method does not check the upload gate itself, so the file is written even when
        /// UploadFile then refuses to send it.
        /// </summary>
        public void UploadText(string text, string fileName)
        {
            string path = Path.Combine(PluginResult.TempPath, fileName);
            using (StreamWriter output = new StreamWriter(path)) {
                output.Write(text);
            }
            UploadFile(path);
        }

        public void UploadText(string text)
        {
            UploadText(text, PluginResult.AppendTimeToName("Text.txt"));
        }

        private static string TempTimeAppendedPath(string name)
        {
            return Path.Combine(PluginResult.TempPath, PluginResult.AppendTimeToName(name));
        }

        /// <summary>
        /// Forwards the uploader's percentage so bound views update through property change
        /// notifications.
        /// </summary>
        private void UploadAsyncProgressChanged(object sender, CloudAppUploadProgressChangedEventArgs e)
        {
            UploadProgress = e.ProgressPercentage;
        }

        /// <summary>
        /// UploadCompleted is raised for every outcome, including errors and cancellation, before
        /// ItemAdded or any error handling.
        /// </summary>
        private void UploadAsyncCompleted(object sender, CloudAppUploadCompletedEventArgs e)
        {
            // Indicate that we are no longer uploading.
            IsUploading = false;

            // Raise the completed event.
            UploadCompleted?.Invoke(sender, e);

            // Handle the result.
            if (e.Error == null) {
                // No errors happened during upload.
                IsUploading = false;
                // A cancelled upload without an error ends here quietly, with no item emitted.
                if (e.Cancelled)
                    return;

                _itemAdded.OnNext(e.UploadedItem);
            } else {
                string message = null;
                // Count and size limits are recognised by exception type, and file-access problems
                // by type and, for two cases, by text in the stack trace.
                if (e.Error is CloudAppUploadCountLimitExceededException) {
                    message = "Daily upload limit exceeded.";
                } else if (e.Error is CloudAppUploadSizeLimitExceededException) {
                    message = "Upload size exceeded limit.";
                } else if (e.Error is IOException ||
                    (e.Error is ObjectDisposedException && e.Error.StackTrace.Contains("System.IO.__Error.FileNotOpen()")) ||
                    (e.Error is NotSupportedException && e.Error.StackTrace.Contains("CloudAppAsyncUploader.<>c__DisplayClass8.<PrepareUpload>"))) {
                    message = "The file(s) you're trying to upload can't be accessed. Are they in use by another program?";
                }

                // A recognised cause shows a warning balloon; any other error goes to
                // ErrorHandling and is rethrown from this event handler if it is not handled
                // there.
                if (message != null) {
                    Program._iconHandler.ShowBalloon("Upload failed", message, ToolTipIcon.Warning, IconHandler.IconStates.Exclamation);
                } else {
                    if (!ErrorHandling.TryHandleException(e.Error))
                        throw e.Error;
                }
            }
        }
    }
}
