/*
 * Handles a button click by switching the UI manager to a named screen, after optionally saving a
 * breadcrumb. In tutorial games tutorial state gates the click. The cure tutorial asks
 * CheckTutorialButtonRestrictions whether the screen may open. The standard tutorial either
 * swallows the click, or advances the tutorial and opens the screen at the end of the frame
 * through DelayedScreenLaunch. A pause request in a multiplayer game outside the standard tutorial
 * opens the multiplayer pause screen instead.
 */
using System.Collections;
using BravoVel;
using UnityEngine;

public class ButtonChooseScreen : MonoBehaviour
{
	public bool saveBreadcrumb;

	public string screenName;

	private UIButton button;

	private void Awake()
	{
		button = GetComponent<UIButton>();
	}

	public void OnClick()
	{
		if (button != null && button.isEnabled)
		{
			if (CGameManager.IsTutorialGame && CGameManager.gameType == IGame.GameType.CureTutorial)
			{
				if (screenName == "HUDScreen" || screenName == "WorldScreen" || screenName == "DiseaseScreen")
				{
					// Only these three screens are gated in the cure tutorial, and a false result
					// swallows the click; other screens are logged and then open normally.
					if (!CheckTutorialButtonRestrictions (screenName))
						return;
				}
				else
				{
					Debug.Log ("SCREEN NAME: " + screenName);
				}
			}	

			if (CGameManager.IsTutorialGame && CGameManager.gameType == IGame.GameType.Tutorial)
			{					
				// These modules wait for the player to open this screen, so the tutorial is
				// advanced and the screen opens after the end of the frame rather than at once.
				if (screenName == "DiseaseScreen" && (TutorialSystem.IsModuleActive ("6A") || TutorialSystem.IsModuleActive ("11B")) ||
				   (screenName == "HUDScreen" && (TutorialSystem.IsModuleActive ("14B") || TutorialSystem.IsModuleActive ("18F") || TutorialSystem.IsModuleActive ("21D"))) ||
				   (screenName == "WorldScreen" && TutorialSystem.IsModuleActive ("19B"))) 
				{
					PIETutorialSystem tutorialSystem = (PIETutorialSystem)TutorialSystem.Instance;
				    tutorialSystem.StartCoroutine(tutorialSystem.UpdateTutorial());
					// Only this component's coroutines stop, so the tutorial update running on the
					// tutorial system goes on and repeated clicks leave one pending launch.
					StopAllCoroutines ();
					StartCoroutine (DelayedScreenLaunch ());
					return;
				}
				else if ((screenName == "WorldScreen" || screenName == "HUDScreen") && (TutorialSystem.IsModuleActive ("12A") || TutorialSystem.IsModuleActive ("12B") || TutorialSystem.IsModuleActive ("13A") || TutorialSystem.IsModuleActive ("13B") || TutorialSystem.IsModuleActive ("13C") || TutorialSystem.IsModuleActive ("14A")))
				{
					// The remaining branches swallow the click while a module that forbids that
					// screen is active; for example, 18F lets HUDScreen through the branch above
					// but blocks DiseaseScreen and WorldScreen here.
					return;
				}
				else if (screenName == "WorldScreen" && TutorialSystem.IsModuleActive ("14B"))
				{
					return;
				}
				else if ((screenName == "DiseaseScreen" || screenName == "WorldScreen" || screenName == "HUDScreen") && (TutorialSystem.IsModuleActive ("18A") || TutorialSystem.IsModuleActive ("18B") || TutorialSystem.IsModuleActive ("18C") || TutorialSystem.IsModuleActive ("18D") || TutorialSystem.IsModuleActive ("18E"))) 
				{
					return;
				}
				else if ((screenName == "DiseaseScreen" || screenName == "WorldScreen") && TutorialSystem.IsModuleActive ("18F"))
				{
					return;
				}
				else if ((screenName == "DiseaseScreen" || screenName == "CountryScreen" || screenName == "HUDScreen") && (TutorialSystem.IsModuleActive ("20A") || TutorialSystem.IsModuleActive ("20B") || TutorialSystem.IsModuleActive ("21A") || TutorialSystem.IsModuleActive ("21B") || TutorialSystem.IsModuleActive ("21C")))
				{
					return;
				}
				else if ((screenName == "DiseaseScreen" || screenName == "CountryScreen") && TutorialSystem.IsModuleActive ("21D"))
				{
					return;
				}
			}
			else if (screenName == "PauseScreen" && CGameManager.IsMultiplayerGame)
			{
				// Reached in any game other than the standard tutorial; the breadcrumb flag is
				// passed on and the normal screen switch is skipped.
				CUIManager.instance.OpenMultiplayerPauseScreen(saveBreadcrumb);
				return;
			}

			if (saveBreadcrumb)
			{
				CUIManager.instance.SaveBreadcrumbCurrent();
			}
			CUIManager.instance.SetActiveScreen(screenName);
		}
	}

	private IEnumerator DelayedScreenLaunch()
	{
		yield return new WaitForEndOfFrame ();
		if (saveBreadcrumb)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
		}
		CUIManager.instance.SetActiveScreen(screenName);
		yield break;
	}

	private bool CheckTutorialButtonRestrictions(string screen)
	{
		// HUDScreen is judged by the last completed module, and the other screens by the module
		// that is active now.
		string completedModule = TutorialSystem.GetLastCompletedModule ();
		if (screen == "HUDScreen") 
		{
			switch (completedModule) 
			{
			case "C9":
				return true;
			case "C19":
				return true;
			case "C29":
				return true;
			case "C42":
				// After C42 or C55, opening the HUD also runs CheckModule for the next module with
				// a condition that is always true.
				TutorialSystem.CheckModule(() => true, "C43");
				return true;
			case "C50":
				return true;
			case "C55":
				TutorialSystem.CheckModule(() => true, "C56");
				return true;
			default:
				break;						
			}
		}
		else 
		{
			string activeModule = TutorialSystem.GetActiveModuleName ();
			// Active module C13 lets DiseaseScreen open, but WorldScreen opens only during C48.
			if (screenName == "DiseaseScreen" && (activeModule == "C3" || activeModule == "C13" || activeModule == "C21" || activeModule == "C34" || activeModule == "C51" ))
				return true;

			if (screenName == "WorldScreen" && activeModule == "C48" )
				return true;
		}

		return false;
	}
}
