/*
 * Spawns coin, bumper and gem pickups through coroutines at random points in the box x -2..2, y
 * -2..3.5, each popping in with a short scale animation. Coins repeat while coinSpawnAllowed holds
 * and gems while gemSpawnAllowed holds; a bumper spawns once per BumperSpawnOn call. Coin and
 * bumper waits use easier ranges when the stored prevAvg is below avgThreshold. The newest
 * instance is published in the static instance field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ItemSpawning : MonoBehaviour
{

    public static ItemSpawning instance;

    // coin stuff
    public GameObject collectableCoin;
    public bool coinSpawnAllowed;
    
    //easier coins
    public int avgThreshold = 3;
    public float minEZCoinSpawnTime = 2f;
    public float maxEZCoinSpawnTime = 8f;

    public float minCoinSpawnTime = 2f;
    public float maxCoinSpawnTime = 10f;


    // bumper stuff
    public GameObject collectableBumper;
    public bool bumperSpawnAllowed;
    private float spawnPointX;
    private float spawnPointY;

    public float minEZBumperSpawnTime = 3f;
    public float maxEZBumperSpawnTime = 10f;
    
    public float minBumperSpawnTime = 5f;
    public float maxBumperSpawnTime = 15f;


    // gem stuff
    public GameObject collectableGem;
    public bool gemSpawnAllowed;

    public float minGemSpawnTime = 10f;
    public float maxGemSpawnTime = 20f;
    

    void Awake()
    {
        if (instance != null && instance != this)
        {
            // A newer ItemSpawning replaces the old one by destroying the old object, not itself.
            Destroy(instance.gameObject);
        }

        instance = this;
    }

    //coins
    public void CoinSpawnOn()
    {
        coinSpawnAllowed = true;
        // Each call starts a separate loop.
        StartCoroutine(CoinSpawning());
    }

    public void BumperSpawnOn()
    {
        bumperSpawnAllowed = true;
        StartCoroutine(BumperSpawning());
    }

    public void GemSpawnOn()
    {
        gemSpawnAllowed = true;
        StartCoroutine(GemSpawning());
    }

    //coins
    IEnumerator CoinSpawning()
    {
        // The flag is checked only after each wait, so clearing it ends the loop without spawning
        // another coin.
        while (coinSpawnAllowed)
        {

            

            // These fields are shared by all coroutines but are written and read with no yield
            // between, so overlapping loops cannot mix their values.
            spawnPointX = Random.Range(-2f, 2f);
            spawnPointY = Random.Range(-2f, 3.5f);

            Vector3 spawnPos = new Vector3(spawnPointX, spawnPointY, 0);

            Transform collectable = Instantiate(collectableCoin, spawnPos, Quaternion.identity).transform;
            StartCoroutine(CollectableSpawnEffect(collectable));

            // GetInt returns 0 for a missing prevAvg, so a first run waits 2–8 s between coins; an
            // average of 3 or more waits 2–10 s.
            if (PlayerPrefs.GetInt("prevAvg") < avgThreshold)
            {
                yield return new WaitForSeconds(Random.Range(minEZCoinSpawnTime, maxEZCoinSpawnTime));
            }
            if (PlayerPrefs.GetInt("prevAvg") >= avgThreshold)
            {
                yield return new WaitForSeconds(Random.Range(minCoinSpawnTime, maxCoinSpawnTime));
            }
        }
    }

    IEnumerator BumperSpawning()
    {

        if (PlayerPrefs.GetInt("prevAvg") < avgThreshold)
        {
            yield return new WaitForSeconds(Random.Range(minEZBumperSpawnTime, maxEZBumperSpawnTime));
        }
        if (PlayerPrefs.GetInt("prevAvg") >= avgThreshold)
        {
            yield return new WaitForSeconds(Random.Range(minBumperSpawnTime, maxBumperSpawnTime));
        }

            spawnPointX = Random.Range(-2f, 2f);
            spawnPointY = Random.Range(-2f, 3.5f);

            Vector3 spawnPos = new Vector3(spawnPointX, spawnPointY, 0);

            Transform collectable = Instantiate(collectableBumper, spawnPos, Quaternion.identity).transform;
            StartCoroutine(CollectableSpawnEffect(collectable));
            // The next bumper comes from the next BumperSpawnOn call, which the bumper pickup
            // makes when it is collected.
            bumperSpawnAllowed = false;
    }

    IEnumerator GemSpawning()
    {
        // The flag is checked before the wait, so a gem already being waited on still spawns after
        // the flag is cleared.
        while(gemSpawnAllowed)
        {
            yield return new WaitForSeconds(Random.Range(minGemSpawnTime, maxGemSpawnTime));

            spawnPointX = Random.Range(-2f, 2f);
            spawnPointY = Random.Range(-2f, 3.5f);

            Vector3 spawnPos = new Vector3(spawnPointX, spawnPointY, 0);

            Transform collectable = Instantiate(collectableGem, spawnPos, Quaternion.identity).transform;
            StartCoroutine(CollectableSpawnEffect(collectable));
            
        }
    }

    IEnumerator CollectableSpawnEffect(Transform collectable)
    {
        var scale = collectable.localScale;

        var rawSize = 0f;
        // Grows the pickup to its prefab scale over 0.5 s. The first step runs inside
        // StartCoroutine right after Instantiate, so the pickup never appears at full size first.
        // A destroyed pickup compares false and ends the loop.
        while (rawSize < 1 && collectable)
        {
            var size = EasingFunctions.EaseOutBack(Mathf.Clamp01(rawSize));
            collectable.localScale = scale * size;
            yield return null;

            rawSize += Time.deltaTime / .5f;
        }

        if (collectable)
        {
            // The loop exits before applying rawSize 1, so the exact scale is set here; at 50 fps
            // this takes 25 steps.
            collectable.localScale = scale;
        }
    }
}
