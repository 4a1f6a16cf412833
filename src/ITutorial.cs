/*
 * Declares the callbacks a tutorial listener receives when a module begins, completes, is skipped,
 * is suspended or resumed, or when tutorial mode is left; each callback gets the module concerned.
 */
namespace BravoVel
{
    /// <summary>
    /// Listener for the tutorial's progress; registered with TutorialSystem.RegisterInterface.
    /// </summary>
    public interface ITutorial
    {
        void OnTutorialBegin(Tutorial.Module withModule);
        void OnTutorialComplete(Tutorial.Module completedModule);
        void OnTutorialSkip(Tutorial.Module skippedModule);
        void OnTutorialModeExit(Tutorial.Module currentModule);
        void OnTutorialSuspend(Tutorial.Module currentModule);
        void OnTutorialResume(Tutorial.Module currentModule);
    }
}
