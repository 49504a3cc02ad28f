/// <summary>
/// Android storage permissions, READ_EXTERNAL_STORAGE at zero and WRITE_EXTERNAL_STORAGE at one.
/// </summary>
public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE,
    WRITE_EXTERNAL_STORAGE
}
