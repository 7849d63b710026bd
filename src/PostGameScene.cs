/*
 * Shows the end-of-game result screen. Awake exposes the screen through a static instance.
 * InitPlayerScores reports that the player finished, then turns on the panel for the current mode
 * and fills in its score. In multiplayer it also picks a win, lose or draw image. InitPlayerNames
 * fills the multiplayer names, and RetryGame resets the score state and reloads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class PostGameScene : MonoBehaviour
{
    public static PostGameScene _instance;

    public GameObject shareButton;
    public SparkleParticleManager sparkleParticleManager;
    public SequentialAnimator mainUIAnimator;

    [Header ("Coins")]
    public AnimatedNumberDisplay        coinLabel;
    public ParticleSystem               coinParticles;

    [Header ("Multiplayer")]
    public GameObject multiplayerSet;
    public Image resultIndicator;
    public ScoreLabel p1_score;
    public ScoreLabel p2_score;
    public Text p1_name;
    public Text p2_name;
    public Sprite youLose;
    public Sprite youWin;
    public Sprite youDraw;

    [Header ("Singleplayer")]
    public GameObject singeplayerSet;
    public Text singlePlayer_Score;

    [Header ("Practice")]
    public GameObject practiceSet;
    public Text practice_Score;

    public void RetryGame() {        
        // Static Registry values outlive the scene load, so they are reset first and the next game
        // starts at score 0 with multiplier 1.
        Registry.currentScore   = 0;
        Registry.multiplier     = 1f;
        SwitchToGameScene();
    }
    public void InitPlayerScores(int yourScore, int opponentScore) {

        // Called before the mode check, so it runs in every mode; a mode other than the three
        // below leaves all panels as they were.
        Nemesis.playerFinishedTheGame();
        switch (Nemesis.Data.GameMode) {
            case Nemesis.Data.NemesisGameMode.PRACTICE: {
                    multiplayerSet.SetActive(false);
                    singeplayerSet.SetActive(false);
                    practiceSet.SetActive(true);
                    practice_Score.text = yourScore.ToString();
                } break;
            case Nemesis.Data.NemesisGameMode.SINGLEPLAYER: {
                    multiplayerSet.SetActive(false);
                    singeplayerSet.SetActive(true);
                    practiceSet.SetActive(false);
                    singlePlayer_Score.text = yourScore.ToString();
                } break;
            case Nemesis.Data.NemesisGameMode.MULTIPLAYER: {
                    multiplayerSet.SetActive(true);
                    singeplayerSet.SetActive(false);
                    practiceSet.SetActive(false);
                    p1_score.SetScore(yourScore);
                    p2_score.SetScore(opponentScore);
                    // Exactly one of the three checks is true; for example, 12 against 9 shows
                    // youWin.
                    if (yourScore > opponentScore) {
                        resultIndicator.sprite  = youWin;
                    }

                    if (yourScore < opponentScore) {
                        resultIndicator.sprite  = youLose;
                    }

                    if (yourScore == opponentScore) {
                        resultIndicator.sprite  = youDraw;
                    }
                } break;
        }
    }

    /// <summary>
    /// Sets only the multiplayer name labels and changes no panel.
    /// </summary>
    public void InitPlayerNames(string yourName, string opponentName) {
        Debug.Log("initPlayernames");
        p1_name.text    = yourName;
        p2_name.text    = opponentName;
    }

    void Awake () {
        // The last PostGameScene to run Awake is the one reached through _instance.
        _instance   = this;
    }

    void SwitchToGameScene() {
        SceneManager.LoadScene("GameScene");
    }
}
