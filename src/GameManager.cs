/*
 * Coordinates one round of play. In Awake it registers itself as the static instance, gathers its
 * sibling managers and signals that the Nemesis client has loaded. Single-player rounds start from
 * Start, while multiplayer rounds start through StartViaNemesisMultiplayer. DelayedStartGame plays
 * the network start popup, and the popup's finish callback runs StartGameplay, which sets up the
 * play-area spawners and enables the player. Time ticks reach UpdateRoundTimer, which drives the
 * timer UI and the bull and power-up spawning, and ends the round at zero; roses, kills and near
 * misses add score, while a bull hit kills the player until the same popup continues play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(ScoreManager))]
[RequireComponent(typeof(AudioManager))]
[RequireComponent(typeof(GameScene))]
public class GameManager : MonoBehaviour {
	// CONST
	private const float DELAY_BEFORE_GAME_START = 3.0f;
	private const float DELAY_AFTER_HIT_BY_BULL = 3.0f;
	private const float DELAY_BEFORE_GOING_TO_NEXT_LEVEL = 1.0f;

	/// <summary>
	/// These are base points: a bonus rose doubles the rose value, a kill is multiplied by the kill
	/// streak, and a near miss is multiplied by the number of active bulls.
	/// </summary>
	private const int SCORE_INCREASE_PER_ROSE = 10;
	private const int SCORE_INCREASE_PER_KILL = 10;
	private const int SCORE_INCREASE_NEAR_MISS = 10;


	private const int INITIAL_BULL_COUNT = 1;

	public GameObject roseUI;
	public GameObject minoLifeUI;

	public Popup bossDefeatedPopup;
	public PlayerController playerController;
	public GameObject instructionsPopup;
	public ActiveBoostAnimation activeBoostAnim;
	public Fader fader;
	public ObjectShaker cameraShaker;
	public ObjectShaker crackShaker;
	public NetworkStartPopup networkStartPopup;
	public GameObject timeUpPopup;

	/// <summary>
	/// Gates the timer UI and spawning in UpdateRoundTimer; it is set at the end of StartGameplay
	/// and cleared when time runs out.
	/// </summary>
	public bool gameIsUpdating;
	/// <summary>
	/// NemesisGameManager reads this before forwarding time ticks, so ticks are ignored until
	/// DelayedStartGame has run.
	/// </summary>
	public bool gameHasLoaded = false;
	public bool isGameOver;

	public static GameManager _instance;

	/// <summary>
	/// Largest number of whole seconds elapsed so far; the round timer only advances when a tick
	/// raises it.
	/// </summary>
	int _lastTimeDiff;
	float _lastGameTime;
	/// <summary>
	/// Seconds taken off every incoming time value; it grows through AccelerateRoundTimer and makes
	/// the round end sooner.
	/// </summary>
	float _acceleratedTime = 0f;

	public PlayArea playArea { get { return _playArea; } }
	public GameScene gameScene { get { return _gameScene; } }
	public BullSpawner bullSpawner { get { return _bullSpawner; } }
	public int currentLevel { get { return _currentLevel; } }

	GameScene _gameScene;
	PlayArea _playArea;

	UIManager _uiManager;
	public AudioManager _audioManager;

	public RoseSpawner _roseSpawner;
	ScoreManager _scoreManager;
	BullSpawner _bullSpawner;
	PowerUpSpawner _powerUpSpawner;

	int _currentLevel;

	/// <summary>
	/// Seconds left in the 45-second round; EndLevelCoroutine sets it to zero.
	/// </summary>
	public float _clampedGameTime = 45f;
	/// <summary>
	/// Reference time that incoming values are measured against: 120 minus the rounded time gives
	/// the seconds elapsed.
	/// </summary>
	int _lastGameTime_Int = 120;
	/// <summary>
	/// Runs when the popup that follows a bull hit finishes; the player is reset at the centre of
	/// the map, can move again and gets a forced power-up.
	/// </summary>
	public void ContinueGame(){
		crackShaker.gameObject.SetActive (false);
		playerController.ResetPlayerModel ();
		playerController.PlaceAtCenterOfMap ();
		playerController.SetCanMove (true);

		_powerUpSpawner.ForceActivatePowerup ();
	}

	/// <summary>
	/// gameHasLoaded must be set before ticks arrive, or NemesisGameManager drops them;
	/// StartGameplay runs only once the popup reports it has finished.
	/// </summary>
	public void DelayedStartGame(){
		gameHasLoaded = true;
		Nemesis.instance.ForceRestartTimeTick ();
		networkStartPopup.PlayPopup ();
		networkStartPopup.onFinishDisplay += StartGameplay;
	}

	public void Reload(){
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// The spawners must be initialized before PrePopulateBulls, which uses _bullSpawner.
	/// gameIsUpdating is set last, so timer ticks only drive the UI and spawning once the spawners
	/// exist.
	/// </summary>
	public void StartGameplay(){
		Debug.Log("Start Gameplay!");
		SetupSpawnManager ();

		_bullSpawner.PrePopulateBulls ();

		_gameScene.player.GetComponent<PlayerController> ().Enable ();

		gameIsUpdating = true;
	}

	/// <summary>
	/// isGameOver is set at once, so roses and bull hits are ignored while the coroutine waits to
	/// change scene.
	/// </summary>
	public void EndLevel(){
		StartCoroutine (EndLevelCoroutine ());
		isGameOver = true;
	}

	/// <summary>
	/// timeScale is restored to 1 because WaitForSeconds runs on scaled time and would stall at
	/// zero; the scene loads after three seconds.
	/// </summary>
	IEnumerator EndLevelCoroutine(){
		_clampedGameTime = 0f;
		Time.timeScale = 1;
		yield return new WaitForSeconds(DELAY_BEFORE_GAME_START);
		Application.LoadLevel ("PostGameScene");
	}

	public void ExitLevel(){
		Time.timeScale = 1;
		Application.LoadLevel ("FrontScene");
	}

	/// <summary>
	/// Spawning stops before the active objects are despawned.
	/// </summary>
	public void StopAllSpawners ()
	{
		_bullSpawner.StopSpawning();
		_roseSpawner.StopSpawning();
		_bullSpawner.DespawnAllBulls();
		_roseSpawner.DespawnActiveObject();
	}

	public void CrackCamera()
	{
		cameraShaker.Trigger (1.0f);
		crackShaker.Trigger (2f);
	}

	public void OnPickedUpRose ()
	{
		if (isGameOver)
			return;
		PlayerData.GetInstance ().achievementTracker.CheckAchievementStatus ("rose");
		IncreaseScore ();
	}

	public void OnPickedUpBonusRose ()
	{
		if (isGameOver)
			return;
		PlayerData.GetInstance ().achievementTracker.CheckAchievementStatus ("rose");
		IncreaseScoreDouble ();
	}

	/// <summary>
	/// The kill chain is extended before scoring, so IncreaseScore_Kill reads the new streak; the
	/// third kill in a chain scores 30.
	/// </summary>
	public void OnBullDeath()
	{
		Camera.main.GetComponent<ObjectShaker> ().Trigger (.5f);
		KillChainManager._instance.AddToKillChainManager ();
		IncreaseScore_Kill ();
		PlayerData.GetInstance ().achievementTracker.CheckAchievementStatus ("kill");
	}

	/// <summary>
	/// Ignored after game over or while the player's isCheating flag is set. Otherwise the player
	/// is marked dead, the camera shakes and the player model pops; play resumes through
	/// ContinueGame once the popup finishes.
	/// </summary>
	public void OnHitByBull (Vector3 hitDirection, BullType bullType)
	{
		if (isGameOver)
			return;

		if (playerController.isCheating)
			return;
		
		playerController.isAlive = false;

		_audioManager.PlayFailSFX ();
		Camera.main.GetComponent<ObjectShaker> ().Trigger (1f);
		Camera.main.GetComponent<CameraShaker> ().StopShaking ();
		ChooseDeathScene (hitDirection);

		networkStartPopup.PlayPopup ();
		networkStartPopup.onFinishDisplay += ContinueGame;
	}

	public void ForceSpawnSword(){
		_powerUpSpawner.SpawnPowerUp ();
	}
		
	/// <summary>
	/// The score is 10 per active bull, so three bulls give 30; the combo rises afterwards and its
	/// new count selects the ole sound.
	/// </summary>
	public void OnNearlyMissedBull ()
	{
		if (_gameScene.player.isDead || _gameScene.player.isInvulnerable)
			return;
		_scoreManager.IncreaseScore (SCORE_INCREASE_NEAR_MISS * _bullSpawner.GetActiveBullCount (), ScoreType.NEAR_MISS);
		_scoreManager.IncreaseCombo ();
		PlayerData.GetInstance ().achievementTracker.CheckAchievementStatus ("dodge");
		_audioManager.PlayOleSFX (_scoreManager.comboCount);
		OleManager._instance.PlayNextAvailableOle ();
	}

	public void PauseGame(){
		GamePauseManager._instance.PauseGame ();
	}

	public void ResumeGame(){
		GamePauseManager._instance.ResumeGame ();
	}

	public void PlayFader(){
		fader.StartFader ();
	}

	public Vector3 GetPlayerPosition(){
		return playerController.gameObject.transform.position;
	}

	/// <summary>
	/// The vector points from the player toward the reference position; if the two coincide,
	/// Normalize leaves it at zero.
	/// </summary>
	public Vector3 GetDirectionToPlayer( Vector3 referencePosition ){
		Vector3 dirToPlayer = ( referencePosition - playerController.transform.position );
		dirToPlayer.Normalize ();
		return dirToPlayer;
	}

	public void InitPlayerNames( string yourName, string opponentName ){
		_uiManager.SetPlayerNames (yourName, opponentName);
	}

	/// <summary>
	/// Example: with time 110 and 2 s accelerated, _lastGameTime is 108 and diff is 12. If 12
	/// exceeds the previous 11, the remaining time becomes 33 and the UI fill 33/45, about 0.73.
	/// Smaller or equal diffs are ignored, so the timer never runs backward.
	/// </summary>
	public void UpdateRoundTimer( float time ){
		_lastGameTime = time - _acceleratedTime;
		int diff = _lastGameTime_Int - Mathf.RoundToInt(_lastGameTime);

		if (diff > _lastTimeDiff) {
			_lastTimeDiff = diff;
			_clampedGameTime = 45 - _lastTimeDiff;
			if (gameIsUpdating) {
				_uiManager.UpdateRoundTimer (_clampedGameTime / 45f);
				if (_bullSpawner != null) {
					_bullSpawner.IncrementTimedBullSpawn ();
				}
				// At zero the time-up popup shows, all movement freezes, Nemesis is told the game
				// has stopped, and the level ends; a power-up spawn is still tried on this tick.
				if (_clampedGameTime <= 0f) {

					timeUpPopup.SetActive (true);
					StopAllMovement ();
					Nemesis.Data.GameIsRunning = false;
					gameIsUpdating = false;
					EndLevel ();
				}
				if (_powerUpSpawner != null) {
					_powerUpSpawner.TryToSpawnPowerup (_clampedGameTime);
				}
			}
		}
	}

	public void AccelerateRoundTimer( float accelTime ){
		_acceleratedTime += accelTime;
	}

	public void InitPlayerScores(){
		_uiManager.p1_score.SetScore (0);
		_uiManager.p2_score.SetScore (0);
	}

	public void UpdateOpponentScore( int oppponentScore  ){
		_uiManager.UpdateP2Score (oppponentScore);
		Debug.Log ("Updating P2 Score " + oppponentScore +" , Time should be  " + Nemesis.Data.RemainingTime );
	}

	public void StartViaNemesisMultiplayer(){
		InitPlayerNames ( NemesisGameManager.instance.p1Name, NemesisGameManager.instance.p2Name );
		_instance.InitPlayerScores ();
		DelayedStartGame ();
	}

	void Awake(){
		_instance = this;
		InitializeGameManager ();
		Nemesis.clientLoaded ();
	}

	/// <summary>
	/// Multiplayer rounds skip this and start when NemesisGameManager receives OnGameStart.
	/// </summary>
	void Start(){
		if (Nemesis.Data.GameMode != Nemesis.Data.NemesisGameMode.MULTIPLAYER) {
			_instance.InitPlayerNames ("Player 1", string.Empty );
			_instance.InitPlayerScores ();
			_uiManager.p2_score.Disable ();
			DelayedStartGame ();
		} 
	}
	void Update(){
	}

	void OnApplicationQuit(){
		PlayerData.GetInstance ().DisableAllPowerups ();
	}
	void StartGameTimer(){

	}

	void InitializeGameManager(){
		_gameScene = gameObject.GetComponent<GameScene> ();
		_playArea = _gameScene.playArea;
		_uiManager = gameObject.GetComponent<UIManager> ();
		_audioManager = gameObject.GetComponent<AudioManager> ();

		_scoreManager = gameObject.GetComponent<ScoreManager> ();
		_scoreManager.Initialize (_audioManager);

		RoseCountManager._instance.InitializeAudioManager (_audioManager);
	}

	/// <summary>
	/// The spawners live on the play area object, and a missing one is logged as an error. The rose
	/// spawner found here is only local; StopAllSpawners uses the _roseSpawner field.
	/// </summary>
	void SetupSpawnManager()
	{
		_bullSpawner = _gameScene.playArea.gameObject.GetComponent<BullSpawner>();
		if (_bullSpawner == null) Debug.LogError("SpawnManager not found!");
		_bullSpawner.Initialize(this); 

		RoseSpawner roseSpawner = _gameScene.playArea.gameObject.GetComponent<RoseSpawner>();
		if (roseSpawner == null) Debug.LogError("RoseSpawner not found!");
		roseSpawner.Initialize(this); 

		_powerUpSpawner = _gameScene.playArea.gameObject.GetComponent<PowerUpSpawner>();
		if (_powerUpSpawner == null) Debug.LogError("powerUpSpawner not found!");
		_powerUpSpawner.Initialize(this); 
	}

	void ChooseDeathScene( Vector3 hitDirection ){
		playerController.DisableControls ();
		playerController.TurnIntoPinata_AndPop ();
	}

	/// <summary>
	/// Freezes the bulls and the player in place without despawning them, unlike StopAllSpawners.
	/// </summary>
	void StopAllMovement(){
		_bullSpawner.StopSpawning ();
		foreach (Bull _bullInstance in _bullSpawner.bullList) {
			_bullInstance.StopMoving ();
		}
		_gameScene.player.StopMoving ();
	}

	void IncreaseScoreDouble(){
		_audioManager.PlayRosePickUpSFX ();
		gameObject.GetComponent<ScoreManager> ().IncreaseScore (SCORE_INCREASE_PER_ROSE * 2, ScoreType.ROSE_PICKUP);
	}
	void IncreaseScore(){
		_audioManager.PlayRosePickUpSFX ();
		gameObject.GetComponent<ScoreManager> ().IncreaseScore (SCORE_INCREASE_PER_ROSE, ScoreType.ROSE_PICKUP);
	}

	/// <summary>
	/// Points scale with the current streak: 10 × streak.
	/// </summary>
	void IncreaseScore_Kill(){
		int pts = SCORE_INCREASE_PER_KILL * KillChainManager._instance.killStreak;
		gameObject.GetComponent<ScoreManager> ().IncreaseScore (pts , ScoreType.BULL_KILL);
	}
}
