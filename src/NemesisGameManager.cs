/*
 * Bridges Nemesis session events to the game across scene loads. One persistent instance
 * subscribes to the events, stores nicknames on join, loads GameScene when the game can prepare,
 * and starts multiplayer rounds. It also forwards ticks and opponent scores to GameManager and
 * fills the results scene. It keeps a table of 1000 seeds drawn from Random, which
 * AdvanceRandomSeed hands out in order and wraps at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NemesisGameManager : MonoBehaviour {

	public static NemesisGameManager instance;

	public GameObject nemesisUI;
	public Text gameModeLabel;
	
	public string p1Name;
	public string p2Name;

	private float pausedTime;
	private float onPauseTime;
	private float onUnpauseTime;

	private int[] seedArray;
	private int randomIndex;
	
	void Awake(){
		// One instance persists across scenes; later copies destroy themselves and subscribe
		// nothing.
		if( instance == null ){
			instance = this;
			DontDestroyOnLoad( instance );
		}else{
			Destroy( gameObject );
			return;
		}

		Nemesis.OnGameOver += OnGameOver;
		Nemesis.OnGameModeChanged += OnGameModeChanged;
		Nemesis.OnGameJoined += OnGameJoined;
		Nemesis.OnGameCanPrepare += OnGameCanPrepare;
		Nemesis.OnGameStarted += OnGameStart;
		Nemesis.OnMessageArrived += OnMessageArrived;
		Nemesis.OnPlayerPressedReady += OnPlayerPressedReady;
		Nemesis.OnOpponentPressedReady += OnOpponentPressedReady;
		Nemesis.OnPlayerAvatarLoaded += OnPlayerAvatarLoaded;
		Nemesis.OnOpponentAvatarLoaded += OnOpponentAvatarLoaded;
		Nemesis.OnOpponentStateChanged += OnOpponentStateChanged;
		Nemesis.OnTimeTick += OnUpdateTimeTick;
	}

	void OnGameOver(){
		if (GameManager._instance != null) {
			GameManager._instance.EndLevel ();
		}
	}

	/// <summary>
	/// Ticks are forwarded only once a GameManager exists and its DelayedStartGame has set
	/// gameHasLoaded.
	/// </summary>
	void OnUpdateTimeTick(){
		if (GameManager._instance != null) {
			if (GameManager._instance.gameHasLoaded)
				GameManager._instance.UpdateRoundTimer (Nemesis.Data.RemainingTimeRaw);
		}
	}

	/// <summary>
	/// Levels are build indices: index 1 holds NemesisGUI and index 3 shows results. Multiplayer
	/// leaves the label alone, and its seed table comes from OnGameCanPrepare.
	/// </summary>
	void OnLevelWasLoaded( int level ){
		bool isMultiplayer = false;
		if (Nemesis.Data.GameMode == Nemesis.Data.NemesisGameMode.MULTIPLAYER) {
			isMultiplayer = true;
		}
		switch (level) {
		case 1:
			nemesisUI = GameObject.Find ("NemesisGUI");
			gameModeLabel = GameObject.Find ("gameModeLabel").GetComponent<Text> ();
			switch (Nemesis.Data.GameMode) {
			case Nemesis.Data.NemesisGameMode.SINGLEPLAYER:
				Debug.Log ("example game in singleplayer mode");
				gameModeLabel.text = "SINGLEPLAYER";
				CreateSeedArray ();
				break;
			case Nemesis.Data.NemesisGameMode.MULTIPLAYER:
				break;
			case Nemesis.Data.NemesisGameMode.PRACTICE:
				Debug.Log ("example game in practice mode");
				gameModeLabel.text = "PRACTICE";
				CreateSeedArray ();
				break;
			}
			break;
		// Multiplayer scores come from Nemesis by player index 0 and 1; otherwise the local
		// Registry score is shown against 0.
		case 3:
			if (Nemesis.Data.GameMode == Nemesis.Data.NemesisGameMode.MULTIPLAYER) {
				PostGameScene._instance.InitPlayerNames (p1Name, p2Name);
				PostGameScene._instance.InitPlayerScores (
					Nemesis.getPlayerScore(0), Nemesis.getPlayerScore(1)
				);
			} else {
				PostGameScene._instance.InitPlayerNames ("Player 1" , string.Empty);
				PostGameScene._instance.InitPlayerScores (Registry.currentScore, 0);
			}
			break;
		}
	}
	
	
	public void OnPlayerPressedReady(){
				
	}
	
	public void OnOpponentPressedReady(){
				
	}
	
	public void OnPlayerAvatarLoaded(){
	}
	
	public void OnOpponentAvatarLoaded(){
	}

	public void OnOpponentStateChanged(){
		// The opponent score updates only in build index 2, while the game is running and not
		// over.
		if (Application.loadedLevel == 2 && Nemesis.Data.GameIsRunning && GameManager._instance.gameIsUpdating &&
			!GameManager._instance.isGameOver ) {
			GameManager._instance.UpdateOpponentScore (
				Nemesis.getPlayerScore(1)
			);
		} 
	}
	
	/// <summary>
	/// Any mode other than multiplayer sends the player back to FrontScene.
	/// </summary>
	public void OnGameModeChanged(){
		switch( Nemesis.Data.GameMode ){
		case( Nemesis.Data.NemesisGameMode.MULTIPLAYER ):
			break;
		default:
			Application.LoadLevel( "FrontScene" );
			break;
		}
	}
	
	public void OnGameJoined(){
		Nemesis.Log("notify OnGameJoined", Nemesis.Loglevel.INFO);

		p1Name = Nemesis.Data.getPlayersData (0).nick;
		p2Name = Nemesis.Data.getPlayersData (1).nick;
	}
	
	
	/// <summary>
	/// Random is seeded with the shared Nemesis seed before the table is filled, so the table
	/// depends only on RandomSeed.
	/// </summary>
	private void OnGameCanPrepare(){
		SceneManager.LoadScene( "GameScene" );

		Random.seed = Nemesis.Data.RandomSeed;
		CreateSeedArray();
	}

	
	/// <summary>
	/// Per the log message, ready 0 means the game is ready; only multiplayer hides the Nemesis UI
	/// and starts the round here.
	/// </summary>
	public void OnGameStart( int ready ){
		Debug.Log ("OnGameStart "+ready);
		if (ready == 0) {
			Debug.Log ("Game is Ready");
			if (Nemesis.Data.GameMode == Nemesis.Data.NemesisGameMode.MULTIPLAYER) {
				nemesisUI.gameObject.SetActive (false);
				GameManager._instance.StartViaNemesisMultiplayer ();
			}
		}
	}
	
	public void OnMessageArrived( string message ){
		Debug.Log( "message received: "+message );
	}


	
	/// <summary>
	/// Holds 1000 values from -1000 to 999, since the integer Random.Range excludes its maximum;
	/// the read index starts over at 0.
	/// </summary>
	private void CreateSeedArray()
	{
		randomIndex = 0;
		seedArray = new int[1000];
		
		for( int i = 0; i < seedArray.Length; i++ )
		{
			seedArray[i] = Random.Range( -1000, 1000 );
		}
	}
	
	/// <summary>
	/// CreateSeedArray must have run first. After 1000 calls the index wraps to 0 and the same seed
	/// sequence repeats.
	/// </summary>
	public void AdvanceRandomSeed()
	{
		if( randomIndex >= seedArray.Length )
		{
			randomIndex = 0;
		}
		
		Random.seed = seedArray[randomIndex];
		randomIndex++;
	}
}
