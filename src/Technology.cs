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

    /// <summary>The sprite of the tech's number, or null when it has none.</summary>
    public string number;

    /// <summary>The sprite overlaid on the tech's icon, or null when it has none.</summary>
    public string overlay;

    public string GetNumber()
    {
        return number;
    }

    public string GetOverlay()
    {
        return overlay;
    }
}
