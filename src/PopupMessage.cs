/// <summary>
/// The contents of a popup: an image name, a ParameterisedString title and text, a date string, the
/// disease and country it concerns, and its type, which is Standard unless another is given.
/// </summary>
public class PopupMessage
{
    public enum PopupType
    {
        Standard,
        Warning
    }

    public string image;
    public ParameterisedString title;
    public string date;
    public ParameterisedString text;
    public Disease disease;
    public Country country;
    public PopupType type;

    public PopupMessage(string image, ParameterisedString title, string date, ParameterisedString text, Disease disease, Country country, PopupType type = PopupType.Standard)
    {
        this.image = image;
        this.title = title;
        this.date = date;
        this.text = text;
        this.disease = disease;
        this.country = country;
        this.type = type;
    }
}
