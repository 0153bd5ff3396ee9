using System;
using System.IO;

namespace Uploadinator
{
    /// <summary>
    /// A plugin that adds something to the program. Plugins are the public classes with a
    /// parameterless constructor in the assemblies of the Plugins folder beside the program.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        /// <summary>
        /// Returns what is to be added, or null for nothing.
        /// </summary>
        PluginResult Run();
    }

    /// <summary>
    /// What a plugin hands to the adder: a file, a text, a link, or a stream with its file name.
    /// </summary>
    public class PluginResult
    {
        public string FilePath { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
        public Stream Stream { get; set; }

        /// <summary>
        /// The name of the text's or the stream's file, or the link's name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The folder where uploads of text, images and streams are written.
        /// </summary>
        public static string TempPath
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), Program.Name);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// "Image.png" becomes e.g. "Image 2026-12-13 18.30.05.1234567.png", so two captures never
        /// share a name.
        /// </summary>
        public static string AppendTimeToName(string name)
        {
            return Path.GetFileNameWithoutExtension(name) + " " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss.fffffff") + Path.GetExtension(name);
        }

        internal void AddTo(DropAdder itemAdder)
        {
            if (FilePath != null)
                itemAdder.UploadFile(FilePath);
            else if (Url != null)
                itemAdder.AddBookmark(Url, FileName);
            else if (Stream != null)
                itemAdder.UploadStream(Stream, FileName);
            else if (Text != null && FileName != null)
                itemAdder.UploadText(Text, FileName);
            else if (Text != null)
                itemAdder.UploadText(Text);
        }
    }
}
