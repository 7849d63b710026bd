/*
 * Builds a random corridor of LevelLength columns, each with one prefab on the floor and one
 * hanging from y 10. The level is built once at Start, and the player controller rebuilds it on
 * every reset.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
    public class ExampleLevelGenerator : MonoBehaviour
    {
        public int LevelLength = 100;
        public GameObject[] levelElementPrefabs;
        [HideInInspector]
        public float lastElemXpos;
        float elementWidth = 1;

        void Start()
        {
            GenerateLevel();
            Nemesis.clientLoaded();
        }
        public void GenerateLevel()
        {
            // Rebuilds replace the old level only if the element prefabs carry this tag.
            GameObject[] objArray = GameObject.FindGameObjectsWithTag("GameController");
            foreach (GameObject go in objArray)
            {
                Destroy(go);
            }
            for (int i = 0; i < LevelLength; i++)
            {
                int elemNo = Random.Range(0, levelElementPrefabs.Length);
                // A prefab with scale y 3 is centred at 1.5, which puts its base at 0 for a
                // unit-tall mesh.
                Instantiate(levelElementPrefabs[elemNo], new Vector3(i * elementWidth, levelElementPrefabs[elemNo].transform.localScale.y / 2, 0), Quaternion.identity);
                elemNo = Random.Range(0, levelElementPrefabs.Length);
                Instantiate(levelElementPrefabs[elemNo], new Vector3(i * elementWidth, 10 - levelElementPrefabs[elemNo].transform.localScale.y / 2, 0), Quaternion.identity);
            }
            // With 100 columns of width 1 this is 101, the x limit the player uses to trigger a
            // reset.
            lastElemXpos = LevelLength * elementWidth + elementWidth;
        }
    }
