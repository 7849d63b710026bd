/*
 * Moves the player by impulses, scores its peak forward speed, and streams its position to the
 * opponent. Each Space press or left click, while health remains and the game runs, pushes by
 * (1,5,0). Leaving the band from y 0 to 10, or passing lastElemXpos, rebuilds the level and moves
 * the player back. In multiplayer, every frame sends JSON that
 * ExampleGameController.OnMessageArrived reads.
 */
using UnityEngine;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
    public class ExampleplayerController : MonoBehaviour
    {
        Rigidbody rb;
        float greatestDistance;
        ExampleLevelGenerator lg;
        private float health = 100;
        void Start()
        {
            rb = GetComponent<Rigidbody>();
            greatestDistance = 0;
            GameObject go = GameObject.Find("levelGenerator");
            if(go != null)
            {
            lg = go.GetComponent<ExampleLevelGenerator>();
            }
        }
        void Update()
        {
            if (health > 0 && Nemesis.Data.GameIsRunning)
            {
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0))
                {
                    rb.AddForce(new Vector3(1, 5, 0), ForceMode.Impulse);
                }
                // With no object named levelGenerator, lg stays null and the bounds checks are
                // skipped.
                if (lg)
                {
                    if (transform.position.y < 0 || transform.position.y > 10 || transform.position.x > lg.lastElemXpos)
                    {
                        reset();
                    }
                }
                // greatestDistance holds peak x velocity and is not cleared on reset.
                if (rb.velocity.x > greatestDistance)
                {
                    greatestDistance = rb.velocity.x;
                    // The delta brings the score to round(peak*2): a peak of 3.4 rounds 6.8 to 7,
                    // so with a score of 5 the delta is 2.
                    Nemesis.addScoreDelta(Mathf.RoundToInt(greatestDistance * 2) - Nemesis.Data.getPlayersData(0).score);
                }
                if(Nemesis.Data.GameMode==Nemesis.Data.NemesisGameMode.MULTIPLAYER)
                {
#region protocol
                    Dictionary<string, object> gameData = new Dictionary<string, object>()
                        {
                            {"pos", new List<float>(){transform.position.x,transform.position.y,transform.position.z}},
                            {"time", Nemesis.Data.RemainingTimeRaw}
                            };
                    
                    string jsondata = MiniJSON.Json.Serialize(gameData);
                    Nemesis.sendMessage(jsondata, Nemesis.Data.getPlayersData(1).userID, true);
                    #endregion
                }
            }
        }

        private void OnCollisionEnter(Collision col)
        {
            // Each collision costs 10 health, so the tenth one ends the game for this player; later
            // ones change nothing.
            if (health <= 0)
                return;
            health -= 10;
            if (health <= 0)
            {
                Debug.Log("player died...");
                Nemesis.playerFinishedTheGame();
            }
        }

        private void reset()
        {
            lg.GenerateLevel();
            // Only the position is reset; the Rigidbody keeps its velocity.
            transform.position = new Vector3(5, 5, 0);
        }
    }
