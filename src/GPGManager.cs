/*
 * Signs the player in to Google Play Games through Unity's Social API and posts scores to one
 * leaderboard. PlayerPrefs holds the stored high score and whether sign-in was already offered.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGManager : MonoBehaviour {

	private const string PLAYER_PREFS_HIGH_SCORE_KEY = "highScore";
	string leaderboardID = GPGSIds.leaderboard_top;
	// Use this for initialization
	void Start () {
		PlayGamesPlatform.DebugLogEnabled = true;
    	PlayGamesPlatform.Activate();
	}
	
	/// <summary>
	/// The sign-in result is ignored here.
	/// </summary>
	public void authenticateUser() {
		Social.localUser.Authenticate((bool success) => {
			
		});
	}

	public void submitScoreOnLeaderboard(int score) {
		// The flag is stored before the sign-in prompt, so a declined prompt is not shown again.
		if(!Social.localUser.authenticated) {
			// When the player is signed out and the flag is already set, this score is not
			// reported at all.
			if(!wasPromptedGPG()) {
				PlayerPrefsX.SetBool("wasPromptedGPG", true);
				Social.localUser.Authenticate((bool success) => {
					if(success) {
						reportScore(score);
					}
				});
			}
		} else {
			reportScore(score);
		}
	}

	public bool showGPGLoginButton() {
		return !Social.localUser.authenticated;
	}

	void reportScore(int score) {
		Social.ReportScore(score, leaderboardID, (bool successScore) => {
			
		});
		
	}

	bool wasPromptedGPG() {
		return PlayerPrefsX.GetBool("wasPromptedGPG");
	}

	/// <summary>
	/// The stored high score is reported before the leaderboard opens, so a score earned while
	/// signed out still appears there.
	/// </summary>
	public void showLeaderboard() {
		if(!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				if(success) {
					if(PlayerPrefs.HasKey(PLAYER_PREFS_HIGH_SCORE_KEY)) {
						int previousScore = PlayerPrefs.GetInt(PLAYER_PREFS_HIGH_SCORE_KEY);
						reportScore(previousScore);
					}
					Social.ShowLeaderboardUI();
				}
			});
		} else {
			if(PlayerPrefs.HasKey(PLAYER_PREFS_HIGH_SCORE_KEY)) {
				int previousScore = PlayerPrefs.GetInt(PLAYER_PREFS_HIGH_SCORE_KEY);
				reportScore(previousScore);
			}
			Social.ShowLeaderboardUI();
		}
	}
}
