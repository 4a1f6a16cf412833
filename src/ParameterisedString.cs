/// <summary>
/// A localisation key with the values to put into it.
/// </summary>
public class ParameterisedString
{
    public string text;

    public StringParameter[] parameters;

    public ParameterisedString(string text, params StringParameter[] parameters)
    {
        this.text = text;
        this.parameters = parameters;
    }
}
