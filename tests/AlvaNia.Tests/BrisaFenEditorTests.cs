/*
 * Checks the editor version-control model: FileInfo path and name parsing, status parsing and
 * priority, ignore and out-of-date rules, lock ownership and extension-to-type mapping. It also
 * checks that CoroutineUtility reuses one hidden container and when VersionControlCacheContainer's
 * callbacks fire on copy and on destroy. The alias on FileInfo avoids a clash with
 * System.IO.FileInfo.
 */
using System;
using System.IO;
using BrisaFen.Editor;
using BrisaFen.Editor.VersionControl;
using UnityEngine;
using Xunit;
using FileInfo = BrisaFen.Editor.VersionControl.FileInfo;

// Job 16: the editor tool's version-control model.
public class BrisaFenEditorTests : IDisposable
{
    readonly string _root = Path.Combine(Path.GetTempPath(), "brisafen-tests-" + Guid.NewGuid().ToString("N"));

    public BrisaFenEditorTests() { PlayerLoop.Reset(); }
    /// <summary>
    /// Destroys are deferred, so PlayerLoop is reset at both ends.
    /// </summary>
    public void Dispose() { PlayerLoop.Reset(); if (Directory.Exists(_root)) Directory.Delete(_root, true); }

    [Fact]
    public void FileInfoReadsPathsAndStatusOfFilesOnDisk()
    {
        Directory.CreateDirectory(Path.Combine(_root, "My.Folder"));
        File.WriteAllText(Path.Combine(_root, "Hero.prefab"), "{}");

        FileInfo folder = new FileInfo(Path.Combine(_root, "My.Folder"));
        // The path is given with backslashes and read back with '/', so FileInfo normalizes
        // separators.
        FileInfo prefab = new FileInfo(Path.Combine(_root, "Hero.prefab").Replace('/', '\\'));
        FileInfo missing = new FileInfo(Path.Combine(_root, "Gone.Dir"));

        // A folder that exists keeps its dot in Name, while the missing "Gone.Dir" loses ".Dir"
        // like a file extension.
        Assert.Equal("My.Folder", folder.Name);
        Assert.Equal(_root, folder.Directory);
        Assert.Equal(Path.Combine(_root, "Hero.prefab"), prefab.Path);
        Assert.Equal("Hero", prefab.Name);
        Assert.Equal("Gone", missing.Name);
        Assert.Equal(new[] { folder.Path, prefab.Path }, FileInfo.GetAllPaths(new[] { folder, prefab }));
        // An empty array gives null, not an empty array, and a path with no separator has a null
        // Directory.
        Assert.Null(FileInfo.GetAllPaths(new FileInfo[0]));
        Assert.Null(new FileInfo("x", false).Directory);

        FileInfo.FileStatus status;
        // Status parsing ignores case; here "MODIFIED" parses.
        Assert.True(FileInfo.TryParseStatus("MODIFIED", out status));
        prefab.Status.Set(status, FileInfo.FileStatus.Normal, 7);
        prefab.Status.SetIsOutOfDate();
        Assert.True(prefab.GetIsUnderVersionControl());
        Assert.True(prefab.Status.IsOutOfDate);
        // The same out-of-date file counts as under version control by default but not with the
        // true flag.
        Assert.False(prefab.GetIsUnderVersionControl(true));
    }

    [Fact]
    public void StatusParsingPrioritiesAndVersionControlRules()
    {
        FileInfo.FileStatus status;
        FileInfo.PropertyStatus property;
        // "renamed" is not a status, "none" maps to Unknown, and null throws
        // NullReferenceException rather than returning false.
        Assert.False(FileInfo.TryParseStatus("renamed", out status));
        Assert.True(FileInfo.TryParseStatus("none", out status));
        Assert.Equal(FileInfo.FileStatus.Unknown, status);
        Assert.True(FileInfo.TryParsePropertyStatus("Conflicted", out property));
        Assert.Equal(FileInfo.PropertyStatus.Conflicted, property);
        Assert.Throws<NullReferenceException>(() => FileInfo.TryParseStatus(null, out status));

        // Priority: Conflicted beats Modified and Normal, and Missing beats Conflicted; an empty
        // list throws ArgumentException.
        Assert.Equal(FileInfo.FileStatus.Conflicted, FileInfo.StatusInfo.GetPriorityStatus(FileInfo.FileStatus.Normal, FileInfo.FileStatus.Modified, FileInfo.FileStatus.Conflicted));
        Assert.Equal(FileInfo.FileStatus.Missing, FileInfo.StatusInfo.GetPriorityStatus(FileInfo.FileStatus.Conflicted, FileInfo.FileStatus.Missing));
        Assert.Equal(FileInfo.PropertyStatus.Modified, FileInfo.StatusInfo.GetPriorityStatus(FileInfo.PropertyStatus.None, FileInfo.PropertyStatus.Modified));
        Assert.Throws<ArgumentException>(() => FileInfo.StatusInfo.GetPriorityStatus(new FileInfo.FileStatus[0]));
        Assert.Equal(FileInfo.FileStatus.Unknown, FileInfo.StatusInfo.PropertyToFileStatus(FileInfo.PropertyStatus.None));

        FileInfo file = new FileInfo("Assets/a.png", false);
        file.MetaStatus.Set(FileInfo.FileStatus.Ignored);
        // An ignored meta file counts only when the meta flag is true.
        Assert.True(file.GetIsIgnored(true));
        Assert.False(file.GetIsIgnored());
        file.Status.Set(FileInfo.FileStatus.Unversioned, FileInfo.FileStatus.Unknown);
        // An unversioned file does not take the out-of-date mark.
        file.Status.SetIsOutOfDate();
        Assert.False(file.GetIsUnderVersionControl());
        Assert.False(file.Status.IsOutOfDate);

        // Ownership needs a non-empty token as well as the lock.
        Assert.True(new FileInfo.LockInfo(true, "ana", "t1").IsLockOwner);
        Assert.False(new FileInfo.LockInfo(true, "ana", "").IsLockOwner);
    }

    [Fact]
    public void ExtensionMapsToAssetType()
    {
        // Extension matching ignores case; .prefab maps to object, while .meta, no extension or a
        // null FileInfo give null.
        Assert.Equal(typeof(Texture), new FileInfo.FileExtensionInfo("Assets/a.PNG").CastExtensionToType());
        Assert.Equal(typeof(MonoScript), new FileInfo.FileExtensionInfo("Assets/a.cs").CastExtensionToType());
        Assert.Equal(typeof(object), new FileInfo.FileExtensionInfo(new FileInfo("Assets/a.prefab", false)).CastExtensionToType());
        Assert.Null(new FileInfo.FileExtensionInfo("Assets/a.png.meta").CastExtensionToType());
        Assert.Null(new FileInfo.FileExtensionInfo("Assets/noext").CastExtensionToType());
        Assert.Null(new FileInfo.FileExtensionInfo((FileInfo)null).CastExtensionToType());
    }

    [Fact]
    public void CoroutineUtilityReusesItsHiddenContainer()
    {
        CoroutineUtility first = CoroutineUtility.GetContainer();
        Assert.Equal(HideFlags.HideAndDontSave, first.gameObject.hideFlags);
        // The second call returns the same hidden container, and only one exists.
        Assert.Same(first, CoroutineUtility.GetContainer());
        Assert.Single(Resources.FindObjectsOfTypeAll<CoroutineUtility>());
    }

    [Fact]
    public void CacheContainerCallbacksFireOnSerializeAndDestroy()
    {
        VersionControlCacheContainer container = new GameObject("cache").AddComponent<VersionControlCacheContainer>();
        container.SerializedCache.Add(new FileInfo("Assets/a.png", false));
        int before = 0, after = 0, quit = 0;
        container.OnBeforeSerializeCallback = () => before++;
        container.OnAfterDeserializeCallback = () => after++;
        container.OnEditorApplicationQuit = () => quit++;

        // Instantiate fires before-serialize on the original and after-deserialize on the copy,
        // and the copy gets its own list.
        VersionControlCacheContainer copy = UnityEngine.Object.Instantiate(container);
        Assert.Equal(1, before);
        Assert.Equal(1, after);
        Assert.Equal("Assets/a.png", copy.SerializedCache[0].Path);
        Assert.NotSame(container.SerializedCache, copy.SerializedCache);

        UnityEngine.Object.Destroy(container.gameObject);
        // The quit callback fires only when the deferred destroy runs on the next step.
        Assert.Equal(0, quit);
        PlayerLoop.Step();
        Assert.Equal(1, quit);
        Assert.True(container == null);
    }
}
