// The game's IVersionManager: what VersionManager offers for the version file and the bundle list.
using System;

public interface IVersionManager
{
    void LoadVersion(Action onComplete, Action onError);
    void LoadConfig(Action onComplete, Action onError);
    VersionBundle GetVersionBundle(string id);
}
