using UnityEngine;

public class Technology
{
    public string id;

    public string name;

    public string baseGraphic;

    public bool isPreEvolved;

    public bool evolved;

    public Texture customGraphic;

    public Texture customOverlay;

    public string gridType;

    public int number;

    public string overlay;

    public string GetNumber()
    {
        return number.ToString();
    }

    public string GetOverlay()
    {
        return overlay;
    }
}
