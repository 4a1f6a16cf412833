using BravoVel;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's tutorial system: the tutorial or the cure tutorial, by the game's type.
/// </summary>
public class PIETutorialSystem : TutorialSystem
{
    /// <summary>
    /// The player has done what the active module asks: it completes, and the next one begins.
    /// </summary>
    public IEnumerator UpdateTutorial()
    {
        CompleteActiveModule();
        yield break;
    }

    /// <summary>
    /// Starts the current tutorial again from its first module.
    /// </summary>
    public void ResetAndRewind()
    {
        string tutorial = CGameManager.gameType == IGame.GameType.CureTutorial ? "CureTutorial" : "Tutorial";
        var modules = new List<Tutorial.Module>();
        foreach (string[] row in DataImporter.Rows(DataImporter.ReadData("Tutorial.txt"), '|'))
        {
            if (row[0] == tutorial)
                modules.Add(new Tutorial.Module(row[1], row[2]));
        }
        Begin(modules);
    }
}
