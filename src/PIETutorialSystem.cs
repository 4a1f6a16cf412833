using BravoVel;
using System.Collections;

/// <summary>
/// The game's tutorial system.
/// </summary>
public class PIETutorialSystem : TutorialSystem
{
    /// <summary>
    /// Waits a frame so the screen change that triggered it has landed.
    /// </summary>
    public IEnumerator UpdateTutorial()
    {
        yield return null;
    }

    /// <summary>
    /// Starts the tutorial again from nothing done.
    /// </summary>
    public void ResetAndRewind()
    {
        mpActiveModule = null;
        mLastCompletedModule = null;
    }
}
