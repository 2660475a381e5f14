/// <summary>
/// Android permissions, each named exactly like the Android constant: NativeActivity prefixes
/// the member name with "android.permission.".
/// </summary>
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}
