/*
 * Fills a lobby panel with one player's multiplayer record for either co-op or versus mode.
 * Populate first writes the played, won and drawn counts. It then builds a DiseaseStat for each
 * offered disease from the matching per-mode counter, ranks them and shows the top one. Next it
 * reads a per-gene Steam user stat for each offered gene and ranks the used genes as GeneStat
 * entries. These go, best first, into the geneItems slots in array order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LobbyPlayerStatsUI : MonoBehaviour {

	public UILabel mpRatingLabel;
	public UILabel mpGamesPlayedLabel;
	public UILabel mpGamesWonLabel;
	public UILabel mpGamesDrawnLabel;
	/// <summary>
	/// Despite bacteria in their names, these three show whichever disease ranks highest, not only
	/// bacteria.
	/// </summary>
	public UILabel mpBacteriaLabel;
	public UILabel mpBacteriaNumberLabel;
    public UISprite mpBacteriaIcon;
    /// <summary>
    /// Slots are filled in array order with the ranked genes, so slot 0 gets the most used gene.
    /// </summary>
    public LobbyPlayerGeneItem[] geneItems;

	/// <summary>
	/// playerId 1 selects second-player sprite variants here and in each gene slot; for a gameType
	/// other than CoopMP or VersusMP the count labels keep their previous text.
	/// </summary>
	public void Populate(IGame.GameType gameType, int playerId, IPlayerInfo player, List<Disease.EDiseaseType> possibleDiseases, List<Gene> possibleGenes) {
        // The rating label is cleared in every mode; no rating is written anywhere in this method.
        mpRatingLabel.text = "";
		if (gameType == IGame.GameType.CoopMP) {
			mpGamesPlayedLabel.text = player.playerStats.MP_Coop_GamesPlayed.ToString();				
			mpGamesWonLabel.text = player.playerStats.MP_Coop_GamesWon.ToString();
            // Co-op records no draws, so the draw column shows a dash.
            mpGamesDrawnLabel.text = "-";
            
		} else if (gameType == IGame.GameType.VersusMP) {
			mpGamesPlayedLabel.text = player.playerStats.MP_GamesPlayed.ToString();
			mpGamesWonLabel.text = player.playerStats.MP_GamesWon.ToString();
			mpGamesDrawnLabel.text = player.playerStats.MP_GamesDrawn.ToString();
		}

		// DETERMINE DISEASE STATS		
		List<DiseaseStat> diseaseStats = new List<DiseaseStat>();
		// Diseases outside the five handled cases get no entry, so they can never be picked as
		// most used.
		foreach(Disease.EDiseaseType disease in possibleDiseases) {
			if (gameType == IGame.GameType.CoopMP) {
				switch(disease) {
					case Disease.EDiseaseType.BACTERIA:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Coop_DISEASE_BACTERIA
						});
						break;

					case Disease.EDiseaseType.VIRUS:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Coop_DISEASE_VIRUS
						});
						break;
					
					case Disease.EDiseaseType.BIO_WEAPON:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Coop_DISEASE_BIO_WEAPON
						});
						break;
					
					case Disease.EDiseaseType.FUNGUS:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Coop_DISEASE_FUNGUS
						});
						break;
					
					case Disease.EDiseaseType.PARASITE:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Coop_DISEASE_PARASITE
						});
						break;					
				}
			} else if (gameType == IGame.GameType.VersusMP) {
				switch(disease) {
					case Disease.EDiseaseType.BACTERIA:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Disease_BACTERIA
						});
						break;

					case Disease.EDiseaseType.VIRUS:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Disease_VIRUS
						});
						break;
					
					case Disease.EDiseaseType.BIO_WEAPON:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Disease_BIO_WEAPON
						});
						break;
					
					case Disease.EDiseaseType.FUNGUS:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Disease_FUNGUS
						});
						break;
					
					case Disease.EDiseaseType.PARASITE:
						diseaseStats.Add(new DiseaseStat {
							diseaseType = disease,
							useCount = player.playerStats.MP_Disease_PARASITE
						});
						break;					
				}
			}	
		}		

		// SORT BY USE COUNT HIGHEST TO LOWEST		
		diseaseStats.Sort(delegate(DiseaseStat gs1, DiseaseStat gs2) {
            // Swapping the operands sorts descending; List.Sort is unstable, so diseases with
            // equal counts may end up in any order.
            return gs2.useCount.CompareTo(gs1.useCount);
        });

        // With every count at zero, the display falls back to bacteria, or keeps the first disease
        // when bacteria is not among possibleDiseases.
        DiseaseStat mostUsedDiseaseStat = diseaseStats[0];
        if (mostUsedDiseaseStat.useCount == 0) {
            mostUsedDiseaseStat = diseaseStats.Find(_d => _d.diseaseType == Disease.EDiseaseType.BACTERIA) ?? mostUsedDiseaseStat;
        }

        mpBacteriaLabel.text = CGameManager.GetDiseaseNameLoc(mostUsedDiseaseStat.diseaseType);
        mpBacteriaNumberLabel.text = mostUsedDiseaseStat.useCount.ToString();
        // Example: for playerId 1 the disease sprite name gets "_P2" appended, while playerId 0 or
        // any other value uses the plain name.
        mpBacteriaIcon.spriteName = CGameManager.GetDiseaseSprite(mostUsedDiseaseStat.diseaseType) + (playerId == 1 ? "_P2" : "");
	
        // DETERMINE GENE STATS
        List<GeneStat> geneStats = new List<GeneStat>();
        
        foreach (Gene gene in possibleGenes) {
            Int32 value = 0;
            // The key is "GENE_", then "Coop_" in co-op only, then the gene id, so co-op and
            // versus counts are kept apart; value starts at 0 before the read.
            Steamworks.SteamUserStats.GetUserStat(((CPlayerInfoSteam)player).steamID, "GENE_" + (gameType == IGame.GameType.CoopMP ? "Coop_" : "") + gene.id, out value);
			
			// THE VALUE STORED IN STEAM IS 1 HIGHER THAN ACTUAL TIMES THE GENE WAS SELECTED
			if (value > 1) { 
				// Example: a stored 4 becomes useCount 3, while a stored 0 or 1 means no recorded
				// picks and the gene stays out of the ranking.
				geneStats.Add(new GeneStat {
                	gene = gene,
                	useCount = value - 1
            	});
			}            
        }

		for (int i = 0; i < geneStats.Count; i++) {
			// Writes each ranked gene's id and count to the Unity log before sorting.
			Debug.Log("geneStats["+i+"]:" + geneStats[i].gene.id + ", count:" + geneStats[i].useCount);
		}

        // SORT BY USE COUNT HIGHEST TO LOWEST
        geneStats.Sort(delegate(GeneStat gs1, GeneStat gs2) {
            // Uses the same descending comparison as the disease ranking.
            return gs2.useCount.CompareTo(gs1.useCount);
        });

        // GRAB GENE ITEMS
        for (int i = 0; i < geneItems.Length; i++) {
            LobbyPlayerGeneItem geneItem = geneItems[i];
            // With fewer used genes than slots, such as 2 ranked genes and 4 slots, slots 2 and 3
            // are hidden.
            if (i < geneStats.Count) {
                geneItem.Refresh(geneStats[i].gene, playerId);
            } else {                
                geneItem.gameObject.SetActive(false);
            }
        }
	}
}

/// <summary>
/// Pairs a disease type with how often the player picked it in the chosen mode.
/// </summary>
public class DiseaseStat {
	public Disease.EDiseaseType diseaseType;
	public int useCount;
}

/// <summary>
/// Pairs a gene with its corrected pick count, which is one less than the stored Steam value.
/// </summary>
public class GeneStat {
    public Gene gene;
    public int useCount;
}
