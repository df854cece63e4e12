// Stand-in for the iOS device's native side, its C# half: when the Player runs as an iPhone player it maps the
// "__Internal" library that IOSSDKParent imports from (the app's native plug-in on the phone) to libios_native.so,
// built from ios_native.c beside the Player's binaries by the Player's build. The host or a test plays the device's
// readings through SetiOSBatteryLevel (0 to 1), SetStrengthSignal (carrier) and SetStrengthSignal2 (local network).
using System;
using System.Reflection;
using System.Runtime.InteropServices;

public static class IOSNative
{
    const string Library = "ios_native";
    static bool _registered;

    [DllImport(Library)] public static extern void SetiOSBatteryLevel(float level);
    [DllImport(Library)] public static extern void SetStrengthSignal(float level);
    [DllImport(Library)] public static extern void SetStrengthSignal2(float level);

    // The game's assembly takes one resolver for its whole life: other names resolve as before.
    public static void Register()
    {
        if (_registered) return;
        _registered = true;
        NativeLibrary.SetDllImportResolver(typeof(IOSSDKParent).Assembly, (name, assembly, path) =>
            name == "__Internal" ? NativeLibrary.Load(Library, typeof(IOSNative).Assembly, null) : IntPtr.Zero);
    }
}
