/*
 * Keeps one persistent controller that turns Nemesis events into scene loads and spawns. In
 * single-player or practice mode, a mode change loads exampleGameScene2, and OnLevelWasLoaded
 * spawns the lone player. In multiplayer, OnGameCanPrepare loads the scene and OnGameStart spawns
 * both the player and the opponent. Each incoming message moves Opponent, so messages must arrive
 * only after spawnMultiPlayer has set it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using MiniJSON;
using UnityEngine.UI;
public class ExampleGameController : MonoBehaviour
{
    static ExampleGameController instance;

    public GameObject playerPrefab;
    public GameObject opponentPrefab;
    public GameObject Opponent;

    void Start()
    {
        // The first instance survives scene loads; later copies destroy themselves and subscribe
        // nothing.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        Nemesis.OnGameModeChanged += OnGameModeChanged;
        Nemesis.OnGameJoined += OnGameJoined;
        Nemesis.OnGameCanPrepare += OnGameCanPrepare;
        Nemesis.OnGameStarted += OnGameStart;
        Nemesis.OnMessageArrived += OnMessageArrived;
    }

    void OnLevelWasLoaded(int level)
    {
        // Spawning only happens for build index 1 outside multiplayer; multiplayer spawning waits
        // for OnGameStart.
        if (level == 1)
        {
            if (Nemesis.Data.GameMode != Nemesis.Data.NemesisGameMode.MULTIPLAYER)
            {
                spawnSinglePlayer();
            }
        }
    }

    void spawnSinglePlayer()
    {
        Instantiate(playerPrefab);
    }

    void spawnMultiPlayer()
    {
        Debug.Log("Instantiating player");
        Instantiate(playerPrefab);
        Opponent = (GameObject)Instantiate(opponentPrefab);
    }

    public void OnGameModeChanged()
    {
        Debug.Log("OnGameModeChanged");
        switch (Nemesis.Data.GameMode)
        {
            case Nemesis.Data.NemesisGameMode.SINGLEPLAYER:
                Debug.Log("example game in singleplayer mode");
                SceneManager.LoadScene("exampleGameScene2");
                break;
            case Nemesis.Data.NemesisGameMode.MULTIPLAYER:
                // Multiplayer loads nothing here; its scene load comes from OnGameCanPrepare.
                break;
            case Nemesis.Data.NemesisGameMode.PRACTICE:
                Debug.Log("example game in practice mode");
                SceneManager.LoadScene("exampleGameScene2");
                break;
        }
    }

    public void OnGameJoined()
    {
        Nemesis.Log("notify OnGameJoined", Nemesis.Loglevel.INFO);
    }

    void OnGameCanPrepare()
    {
        Debug.Log("notify OnGameCanPrepare");
        SceneManager.LoadScene("exampleGameScene2");
    }

    public void OnGameStart(int ready)
    {
        Debug.Log("OnGameStart isready: " + (ready == 0));
        // Only 0 spawns; any other value is just logged.
        if (ready == 0)
        {
            spawnMultiPlayer();
        }
    }

    public void OnMessageArrived(string message)
    {
        // The message is expected to look like {"pos":[x,y,z],"time":t}, as the player controller
        // sends it. Each element goes through ToString, so float.Parse accepts whatever numeric
        // type the parser produced.
        Dictionary<string, object> parsedMSG = (Dictionary<string, object>)Json.Deserialize(message);
        List<object> pos = parsedMSG["pos"] as List<object>;
        Vector3 newPos = new Vector3(float.Parse(pos[0].ToString()), float.Parse(pos[1].ToString()), float.Parse(pos[2].ToString()));
        Opponent.transform.position = newPos;
    }
}
