/*
 * Coin pickup that removes itself when coin spawning is switched off, as the game-over sequence
 * does. An entering Item-tagged collider adds one coin, plays a random-pitch sound and leaves a
 * particle burst that is removed after one second.
 */
using UnityEngine;

public class CoinCollect : MonoBehaviour
{
    private CoinCurrency coinCurrency;
    
    private ItemSpawning itemSpawning;

    public GameObject pickupParticles;

    void Start()
    {
        coinCurrency = CoinCurrency.instance;
        itemSpawning = ItemSpawning.instance;
    }

    void Update()
    {
        if (itemSpawning.coinSpawnAllowed == false)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.transform.tag == "Item")
        {
            coinCurrency.AddCoins(1, false);
            AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.coinCollect);
            Destroy(this.gameObject);
            GameObject pickupEffect = Instantiate(pickupParticles, transform.position, Quaternion.identity);
            Destroy(pickupEffect, 1f);
        }
    }
}
