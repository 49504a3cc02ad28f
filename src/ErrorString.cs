/// <summary>
/// Value type holding one error message string, set by its constructor.
/// </summary>
public struct ErrorString
{
    public string error;

    public ErrorString(string str)
    {
        error = str;
    }
}
