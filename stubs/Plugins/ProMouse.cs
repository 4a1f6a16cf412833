// Stand-in for the ProMouse plug-in, which moves the system cursor: it keeps the position it is given
// as the mouse position, and is never busy.
using UnityEngine;

public class ProMouse : MonoBehaviour
{
    private static ProMouse mInstance;

    public static ProMouse Instance
    {
        get
        {
            if (!mInstance)
            {
                mInstance = new GameObject("ProMouse").AddComponent<ProMouse>();
            }
            return mInstance;
        }
    }

    public bool MouseBusy => false;

    public void SetCursorPosition(int x, int y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
    }
}
