/// <summary>
/// A key and an optional value, which is null when none is given.
/// </summary>
public class StringParameter
{
    public string key;

    public string value;

    public StringParameter(string key, string value = null)
    {
        this.key = key;
        this.value = value;
    }
}
