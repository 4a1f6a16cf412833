/// <summary>
/// A window's width and height.
/// </summary>
public class VideoSettings
{
    public int windowWidth;

    public int windowHeight;
}
