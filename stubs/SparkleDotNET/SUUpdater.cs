// Stand-in for the SparkleDotNET updater. Its preferences are a plist in the user's application
// data, named after the program's SUBundleIdentifier (the assembly metadata of the program's
// assembly that carries it, else the entry assembly's name):
// SUEnableAutomaticChecks, SUSendProfileInfo, SULastCheckTime and SUFeedURL, the appcast (a file
// or URL) whose newest sparkle:version is compared with the program's own version.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace SparkleDotNET
{
    public class SUUpdater
    {
        private static SUUpdater _shared;
        private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";
        private readonly string _plistPath;
        private readonly XDocument _plist;
        private readonly Assembly _host;

        private static string Identifier(Assembly assembly) =>
            assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "SUBundleIdentifier")?.Value;

        public static SUUpdater SharedUpdater() => _shared ?? (_shared = new SUUpdater());

        private SUUpdater()
        {
            _host = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => Identifier(a) != null) ?? Assembly.GetEntryAssembly();
            var identifier = Identifier(_host) ?? _host.GetName().Name;
            _plistPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), identifier + ".plist");
            _plist = File.Exists(_plistPath) ? XDocument.Load(_plistPath) : new XDocument(new XElement("plist", new XAttribute("version", "1.0"), new XElement("dict", new XElement("key", "SUSendProfileInfo"), new XElement("false"))));
            Save();
            if (AutomaticallyChecksForUpdates)
                Task.Run(() => Check(false));
        }

        public bool AutomaticallyChecksForUpdates
        {
            get { return Get("SUEnableAutomaticChecks")?.Name == "true"; }
            set { Set("SUEnableAutomaticChecks", new XElement(value ? "true" : "false")); }
        }

        public bool SendsSystemProfile
        {
            get { return Get("SUSendProfileInfo")?.Name == "true"; }
            set { Set("SUSendProfileInfo", new XElement(value ? "true" : "false")); }
        }

        public DateTime LastUpdateCheckDate =>
            DateTime.TryParse(Get("SULastCheckTime")?.Value, null, System.Globalization.DateTimeStyles.RoundtripKind, out var date) ? date.ToLocalTime() : DateTime.MinValue;

        public void CheckForUpdates() => Task.Run(() => Check(true));

        /// <summary>
        /// Reads the appcast and tells the user of a newer version; a check that the user asked
        /// for also tells when there is none or the appcast can't be read.
        /// </summary>
        private void Check(bool userInitiated)
        {
            var caption = _host.GetName().Name + " Update";
            try
            {
                var feed = Get("SUFeedURL")?.Value;
                if (string.IsNullOrEmpty(feed))
                    throw new InvalidOperationException("No appcast is set (SUFeedURL).");
                string text;
                using (var client = new WebClient())
                    text = client.DownloadString(feed);
                var newest = XDocument.Parse(text).Descendants("enclosure")
                    .Select(e => new { Version = Version.Parse((string)e.Attribute(Sparkle + "version")), Url = (string)e.Attribute("url") })
                    .OrderByDescending(e => e.Version).FirstOrDefault();
                lock (_plist)
                    Set("SULastCheckTime", new XElement("date", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")));
                var current = _host.GetName().Version;
                if (newest != null && newest.Version > current)
                {
                    if (MessageBox.Show($"Version {newest.Version} is available (you have {current}). Download it now?", caption, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        Process.Start(newest.Url);
                }
                else if (userInitiated)
                    MessageBox.Show($"You're up to date ({current}).", caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                if (userInitiated)
                    MessageBox.Show("Couldn't check for updates: " + ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private XElement Get(string key) =>
            (_plist.Root.Element("dict")?.Elements("key").FirstOrDefault(k => k.Value == key)?.NextNode) as XElement;

        private void Set(string key, XElement value)
        {
            var existing = Get(key);
            if (existing != null) existing.ReplaceWith(value);
            else _plist.Root.Element("dict").Add(new XElement("key", key), value);
            Save();
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_plistPath));
            _plist.Save(_plistPath);
        }
    }
}
