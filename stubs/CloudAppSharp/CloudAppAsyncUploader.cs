// Stand-in for the CloudAppSharp client library: an upload in the event-based async pattern. Its
// events are raised on the thread that created it (AsyncOperation).
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CloudAppSharp
{
    public delegate void CloudAppUploadProgressChangedEventHandler(object sender, CloudAppUploadProgressChangedEventArgs e);
    public delegate void CloudAppUploadCompletedEventHandler(object sender, CloudAppUploadCompletedEventArgs e);

    public class CloudAppUploadProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public CloudAppUploadProgressChangedEventArgs(int progressPercentage) : base(progressPercentage, null) { }
    }

    public class CloudAppUploadCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CloudAppUploadCompletedEventArgs(CloudAppItem uploadedItem, Exception error, bool cancelled) : base(error, cancelled, null)
        {
            UploadedItem = uploadedItem;
        }

        public CloudAppItem UploadedItem { get; }
    }

    public class CloudAppAsyncUploader
    {
        private readonly CloudApp _cloudApp;
        private readonly string _path;
        private readonly AsyncOperation _operation;
        private volatile bool _cancelled;
        private HttpWebRequest _request;

        public event EventHandler Ready;
        public event CloudAppUploadProgressChangedEventHandler ProgressChanged;
        public event CloudAppUploadCompletedEventHandler Completed;

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Asks the service whether the file may be uploaded (size limit, uploads a day) and raises
        /// Ready when it may, or Completed with the error when it may not.
        /// </summary>
        public CloudAppAsyncUploader(CloudApp cloudApp, string path)
        {
            _cloudApp = cloudApp;
            _path = path;
            _operation = AsyncOperationManager.CreateOperation(null);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    long size;
                    using (var file = File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read))
                        size = file.Length;
                    Call(() => CloudApp.Send(_cloudApp.CreateRequest("GET", $"items/new?size={size}")));
                    _operation.Post(_ => Ready?.Invoke(this, EventArgs.Empty), null);
                }
                catch (Exception ex)
                {
                    Finish(null, ex);
                }
            });
        }

        public void Upload()
        {
            IsBusy = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (var file = File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        _request = _cloudApp.CreateRequest("POST", "items/upload?name=" + Uri.EscapeDataString(Path.GetFileName(_path)));
                        _request.ContentType = "application/octet-stream";
                        _request.ContentLength = file.Length;
                        _request.AllowWriteStreamBuffering = false;
                        var buffer = new byte[16384];
                        long sent = 0;
                        using (var stream = _request.GetRequestStream())
                        {
                            int read;
                            while ((read = file.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (_cancelled) break;
                                stream.Write(buffer, 0, read);
                                sent += read;
                                var percentage = (int)(sent * 100 / Math.Max(1, file.Length));
                                _operation.Post(_ => ProgressChanged?.Invoke(this, new CloudAppUploadProgressChangedEventArgs(percentage)), null);
                            }
                        }
                        if (_cancelled)
                        {
                            _request.Abort();
                            Finish(null, null);
                            return;
                        }
                    }
                    var item = Call(() => JsonConvert.DeserializeObject<CloudAppItem>(CloudApp.Send(_request)));
                    Finish(item, null);
                }
                catch (Exception ex)
                {
                    Finish(null, _cancelled ? null : ex);
                }
            });
        }

        public void Cancel()
        {
            _cancelled = true;
            try { _request?.Abort(); }
            catch { }
        }

        private void Finish(CloudAppItem item, Exception error)
        {
            _operation.PostOperationCompleted(_ =>
            {
                IsBusy = false;
                Completed?.Invoke(this, new CloudAppUploadCompletedEventArgs(item, error, _cancelled));
            }, null);
        }

        /// <summary>
        /// The service answers 413 past the account's size limit and 429 past its uploads a day.
        /// </summary>
        private static T Call<T>(Func<T> call)
        {
            try { return call(); }
            catch (WebException ex) when (ex.Response is HttpWebResponse response && (int)response.StatusCode == 413)
            { throw new CloudAppUploadSizeLimitExceededException("The file is larger than the account's upload limit."); }
            catch (WebException ex) when (ex.Response is HttpWebResponse response && (int)response.StatusCode == 429)
            { throw new CloudAppUploadCountLimitExceededException("The account's uploads for today are used up."); }
        }
    }
}
