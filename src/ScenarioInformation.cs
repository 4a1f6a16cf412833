/*
 * The values LoadScenario fills in, each the raw text of one scen_ key with its line breaks
 * restored; customScenIcon is a Texture that LoadScenario does not set.
 */
using UnityEngine;

/// <summary>
/// What a scenario shows of itself before it is loaded.
/// </summary>
public class ScenarioInformation
{
    /// <summary>
    /// The scenario file's name without its extension.
    /// </summary>
    public string id;
    public string filePath;
    public string scenName;
    public string scenTitle;
    public string scenDescription;
    public string scenIcon;
    public string scenLink;
    public string scenCreatedDate;
    public string scenEditedDate;
    public string scenStartDate;
    public string scenPlagueType;
    public string scenDifficulty;
    public string scenGenes;
    public string scenInitPopup1Title;
    public string scenInitPopup1Text;
    public string scenInitPopup2Title;
    public string scenInitPopup2Text;
    public string scenEndMessageImage;
    public string scenEndMessageTitle;
    public string scenEndMessageText;
    public string scenEndGameTagline;
    public Texture customScenIcon;
}
