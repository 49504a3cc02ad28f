/// <summary>
/// String constants equal to Android's external storage state values for writable and read-only
/// mounts.
/// </summary>
public static class AndroidExternalStorageState
{
    public const string MEDIA_MOUNTED = "mounted";

    public const string MEDIA_MOUNTED_READ_ONLY = "mounted_ro";
}
