/*
 * One button in a scenario list, showing a scenario's title, icon, lock state and star ratings.
 * Create and Recycle pool buttons in two static lists, one for custom and one for official
 * scenarios, shared by every instance. Create falls back to instantiating the template.
 * SetScenario fills the button and returns a score summed from the star values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioButton : MonoBehaviour
{
    public UISprite[] rating;
    public UILabel title;
    public UISprite scenarioIcon;
    public UITexture scenarioIconCustom;
    public GameObject lockedSprite;
    public GameObject unlockedSprite;
    public GameObject ratingIconParent;
    public UILabel unlockText;

    public ScenarioInformation scenario;
    public string filePath;
    public CControllerCursorAnchor cursorAnchor;
    
    private bool m_isLocked;

    // Properties
    public bool IsLocked => m_isLocked;

    // Buffer lists for recycling
    private static List<ScenarioButton> mBuffer = new List<ScenarioButton>();
    private static List<ScenarioButton> mCustomBuffer = new List<ScenarioButton>();

    // Static methods
    public static void Recycle(ScenarioButton scenario, bool custom)
    {
        if (scenario == null)
            return;

        // Detaching takes the pooled button out of its list layout; it stays inactive until a
        // caller re-enables it.
        scenario.transform.parent = null;
        scenario.gameObject.SetActive(false);

        if (custom)
        {
            mCustomBuffer.Add(scenario);
        }
        else
        {
            mBuffer.Add(scenario);
        }
    }

    public static ScenarioButton Create(ScenarioButton template, bool custom)
    {
        ScenarioButton result = null;

        // Buffers are used first-in first-out, and a pooled button comes back still inactive and
        // without a parent. Returns null when the matching buffer is empty and template is null.
        if (!custom && mBuffer.Count > 0)
        {
            result = mBuffer[0];
            mBuffer.RemoveAt(0);
        }
        else if (custom && mCustomBuffer.Count > 0)
        {
            result = mCustomBuffer[0];
            mCustomBuffer.RemoveAt(0);
        }
        else if (template != null)
        {
            result = Instantiate(template);
        }

        return result;
    }

    // Methods
    public int SetScenario(ScenarioInformation si, string fp, bool locked, bool custom)
    {
        filePath = fp;
        scenario = si;

        // Custom scenario titles are shown as written; official titles are localisation tags.
        if (custom)
        {
            title.text = scenario.scenTitle;
        }
        else
        {
            title.text = CLocalisationManager.GetText(scenario.scenTitle, CLocalisationManager.ETextType.EAllText);
        }

        m_isLocked = locked;
        UpdateLockIcon();
        UpdateLockMessage();

        // The custom texture is used only when the scenario has one and the button has a UITexture
        // to show it; otherwise the sprite named scenIcon plus "_small" is shown.
        if (si.customScenIcon != null && scenarioIconCustom)
        {
            NGUITools.SetActive(scenarioIcon.gameObject, false);
            NGUITools.SetActive(scenarioIconCustom.gameObject, true);
            scenarioIconCustom.mainTexture = si.customScenIcon;
        }
        else
        {
            NGUITools.SetActive(scenarioIcon.gameObject, true);
            if (scenarioIconCustom)
            {
                NGUITools.SetActive(scenarioIconCustom.gameObject, false);
            }
            scenarioIcon.spriteName = si.scenIcon + "_small";
        }

        int[] scenarioStars = CNetworkManager.network.LocalPlayerInfo.GetScenarioStars(si, null);
        int result = 0;

        // Each rating adds its star value plus one: values 2, 0 and 1 give 3 + 1 + 2 = 6. One star
        // value is read per rating sprite.
        for (int i = 0; i < rating.Length; i++)
        {
            result += scenarioStars[i] + 1;
            rating[i].spriteName = CGameManager.GetDifficultyIcon(scenarioStars[i]);
        }

        return result;
    }

    // Private Methods
    private void UpdateLockIcon()
    {
        lockedSprite.SetActive(m_isLocked);
        unlockedSprite.SetActive(!m_isLocked);
    }

    private void UpdateLockMessage()
    {
        if (m_isLocked)
        {
            unlockText.gameObject.SetActive(true);
            unlockText.SetText(CLocalisationManager.GetText("IG_Official_Scenarios_Locked_Text", 
                CLocalisationManager.ETextType.EAllText));
        }
        else
        {
            unlockText.gameObject.SetActive(false);
        }
    }
}
