// Example: makes a few paths on disk and prints what the editor tool's FileInfo finds for them.
using System;
using System.IO;
using BrisaFen.Editor.VersionControl;
using FileInfo = BrisaFen.Editor.VersionControl.FileInfo;

class Program
{
    static void Main()
    {
        string root = Path.Combine(Path.GetTempPath(), "brisafen-example", "Assets");
        Directory.CreateDirectory(Path.Combine(root, "My.Folder"));
        File.WriteAllText(Path.Combine(root, "Hero.prefab"), "{}");

        FileInfo.FileStatus status;
        // Three cases: a directory whose name contains a dot, an existing file, and a path that is
        // never created and has an upper-case extension.
        foreach (string path in new[] { Path.Combine(root, "My.Folder"), Path.Combine(root, "Hero.prefab"), Path.Combine(root, "Missing.PNG") })
        {
            FileInfo file = new FileInfo(path);
            FileInfo.TryParseStatus("Modified", out status);
            file.Status.Set(status, FileInfo.FileStatus.Normal, 12);
            file.Status.SetIsOutOfDate();
            file.Lock = new FileInfo.LockInfo(true, "ana", "token-1");
            Console.WriteLine(file);
            Console.WriteLine("  name {0}, directory {1}, asset type {2}, under version control {3}, out of date {4}",
                file.Name, file.Directory, new FileInfo.FileExtensionInfo(file).CastExtensionToType(), file.GetIsUnderVersionControl(), file.Status.IsOutOfDate);
        }
    }
}
