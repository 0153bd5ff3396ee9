// Stand-in for the ZipStorer zip library: the calls that the program makes, handed on to
// System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

public class ZipStorer : IDisposable
{
    public enum Compression : ushort { Deflate = 8 }

    private readonly ZipArchive _archive;

    private ZipStorer(string path)
    {
        _archive = ZipFile.Open(path, ZipArchiveMode.Create);
    }

    /// <summary>
    /// Creates the archive, replacing any file at the path.
    /// </summary>
    public static ZipStorer Create(string path)
    {
        if (File.Exists(path)) File.Delete(path);
        return new ZipStorer(path);
    }

    public void AddFile(Compression method, string path, string nameInZip)
    {
        _archive.CreateEntryFromFile(path, nameInZip.Replace('\\', '/'), CompressionLevel.Optimal);
    }

    /// <summary>
    /// Adds the folder's files under the folder's own name.
    /// </summary>
    public void AddDirectory(Compression method, string path)
    {
        var folder = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        var parent = Path.GetDirectoryName(folder);
        foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            AddFile(method, file, file.Substring(parent.Length + 1));
    }

    public void Dispose() => _archive.Dispose();
}
