// Stand-in for the CloudAppSharp client library: an item as the sharing service sends it.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CloudAppSharp
{
    [JsonConverter(typeof(StringEnumConverter), true)]
    public enum CloudAppItemType
    {
        Bookmark,
        Image,
        Text,
        Archive,
        Audio,
        Video,
        Unknown
    }

    public class CloudAppItem
    {
        [JsonProperty("href")] public string Href { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("url")] public string Url { get; set; }
        [JsonProperty("content_url")] public string ContentUrl { get; set; }
        [JsonProperty("download_url")] public string DownloadUrl { get; set; }
        [JsonProperty("redirect_url")] public string RedirectUrl { get; set; }
        [JsonProperty("item_type")] public CloudAppItemType ItemType { get; set; }
        [JsonProperty("private")] public bool Private { get; set; }
        [JsonProperty("created_at")] public DateTime CreatedAt { get; set; }
        [JsonProperty("deleted_at")] public DateTime? DeletedAt { get; set; }
    }

    public class CloudAppUploadSizeLimitExceededException : Exception
    {
        public CloudAppUploadSizeLimitExceededException(string message) : base(message) { }
    }

    public class CloudAppUploadCountLimitExceededException : Exception
    {
        public CloudAppUploadCountLimitExceededException(string message) : base(message) { }
    }
}
