/*
 * Shows the match HUD from Nemesis.Data and keeps it current through Nemesis events and a
 * per-frame poll. In multiplayer, Start fills both names and avatars, hides the start button and
 * subscribes the live-game handlers. Otherwise it hides the identity widgets and listens only for
 * multiplayer info, which decides whether the start button shows. Update redraws scores every
 * frame, and OnDestroy removes all six handlers; removing one that was never added has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleGUIController : MonoBehaviour {
	public Text myScore;
	public Text timeText;
	public Text gameoverText;
	public Text myName;
	public Text opponentName;
	public Text opponentscore;
	public RawImage myavatar;
	public RawImage opponentavatar;
	public GameObject startMultiplayerBtn;

	void Start()
	{
		if (Nemesis.Data.GameMode == Nemesis.Data.NemesisGameMode.MULTIPLAYER)
		{
			myName.text = Nemesis.Data.getPlayersData(0).nick;
			opponentName.text = Nemesis.Data.getPlayersData(1).nick;
			myavatar.texture = Nemesis.Data.player1AvatarTexture;
			opponentavatar.texture = Nemesis.Data.player2AvatarTexture;
			startMultiplayerBtn.SetActive (false);
			// Handlers added here are removed in OnDestroy, so a reload of this scene subscribes
			// only its own.
			Nemesis.OnOpponentStateChanged+= OnOpponentStateChanged;
			Nemesis.OnGameOver+= OnGameOver;
			Nemesis.OnPlayerAvatarLoaded+= OnPlayerAvatarLoaded;
			Nemesis.OnOpponentAvatarLoaded+= OnOpponentAvatarLoaded;
			Nemesis.OnTimeTick+= OnTimeTick;
		} 
		else
		{
			opponentavatar.gameObject.SetActive (false);
			opponentName.gameObject.SetActive (false);
			opponentscore.gameObject.SetActive (false);
			myavatar.gameObject.SetActive (false);
			myName.gameObject.SetActive (false);
			Nemesis.OnMultiplayerInfoReceived += OnMultiplayerInfoReceived;
		}
	}
	void OnDestroy()
	{
		Nemesis.OnOpponentStateChanged-= OnOpponentStateChanged;
		Nemesis.OnGameOver-= OnGameOver;
		Nemesis.OnPlayerAvatarLoaded-= OnPlayerAvatarLoaded;
		Nemesis.OnOpponentAvatarLoaded-= OnOpponentAvatarLoaded;
		Nemesis.OnTimeTick-= OnTimeTick;
		Nemesis.OnMultiplayerInfoReceived -= OnMultiplayerInfoReceived;
	}
	public void OnMultiplayerInfoReceived()
	{
		startMultiplayerBtn.SetActive (Nemesis.Data.multiplayerButtonEnabled);
	}
	void Update()
	{
		if (Nemesis.Data.GameMode == Nemesis.Data.NemesisGameMode.MULTIPLAYER) {
			myScore.text = "max speed:"+Nemesis.getPlayerScoreText(0);
			opponentscore.text = "max speed: "+Nemesis.getPlayerScoreText(1);
		} 
		else {
			// Outside multiplayer, player 0's data may not exist yet, so the score is left alone
			// until it does.
			if(Nemesis.Data.getPlayersData(0) != null)
			{
				myScore.text = "max speed: " + Nemesis.getPlayerScoreText(0);
			}
		}
	}
	void OnTimeTick()
	{
		// The int cast truncates the raw time toward zero, so 12.7 shows as 12.
		timeText.text = "time:"+ Nemesis.Data.RemainingTime +"  Raw:"+(int)Nemesis.Data.RemainingTimeRaw;
	}
	public void OnGameOver()
	{
		//gameOver info
		Debug.Log("event OnGameOver");
		string tmpPlayerStr = "You Lost";
		// Only player 0's result is read: 1 gives "You won!", 2 gives "Draw", and any other value
		// keeps "You Lost".
		switch (Nemesis.Data.getAllPlayersData [0].isWon)
		{
		case 1:
			tmpPlayerStr = "You won!";
			break;
		case 2:
			tmpPlayerStr = "Draw";
			break;
		}
		setEndScreen (tmpPlayerStr);
	}
	public void OnPlayerAvatarLoaded()
	{
		myavatar.texture = Nemesis.Data.player1AvatarTexture;
	}
	public void OnOpponentAvatarLoaded()
	{
		opponentavatar.texture = Nemesis.Data.player2AvatarTexture;
	}
	public void OnOpponentStateChanged()
	{
		opponentscore.text = "max speed:"+Nemesis.Data.getPlayersData(1).scoreText;
		// The red tint is never cleared here, so it stays for the rest of the scene.
		if(Nemesis.Data.getPlayersData(1).IsFinished)
			opponentavatar.color = new Color (1.0f, 0.0f, 0.0f, 1.0f);
	}
	private void setEndScreen(string message)
	{
		gameoverText.gameObject.SetActive(true);
		gameoverText.text = message;
	}
	/// <summary>
	/// A public entry point that passes straight to Nemesis.startNemesisApp.
	/// </summary>
	public void startNemesis()
	{
		Nemesis.startNemesisApp ();
	}
}
