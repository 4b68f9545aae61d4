/*
 * Gem pickup with a timed life. It stays opaque for two seconds, pulses its alpha between 1 and
 * 0.4 once per second until four seconds have passed, then fades out and destroys itself.
 * Collecting it adds one gem; like the coin, it also removes itself when coin spawning is switched
 * off.
 */
using UnityEngine;

public class GemCollect : MonoBehaviour
{
    private GemCurrency gemCurrency;
    
    private ItemSpawning itemSpawning;

    public GameObject pickupParticles;
    
    private const float lifeTime = 4f;

    private const float pulseDuration = 2f;
    private const float pulseSpeed = 2f * Mathf.PI;
    private const float pulseSize = .7f;
    private const float pulseFade = .4f;
    
    private const float fadeOutSpeed = 2;

    private float timer;
    private float pulseStart;

    private SpriteRenderer sr;

    void Start()
    {
        gemCurrency = GemCurrency.instance;
        itemSpawning = ItemSpawning.instance;
        sr = GetComponent<SpriteRenderer>();
        
        pulseStart = lifeTime - pulseDuration;
    }

    void Update()
    {
        if (itemSpawning.coinSpawnAllowed == false)
        {
            Destroy(gameObject);
        }

        timer += Time.deltaTime;

        if (timer < lifeTime)
        {
            var pulseTimer = Mathf.Max(timer - pulseStart, 0);
            // Before pulseStart, pulseTimer is 0, cos is 1 and t is 0, so alpha stays 1. At timer
            // 2.5 s, cos(π) = -1 gives t = 1 and alpha 0.4.
            var t = 1 - (Mathf.Cos(pulseTimer * pulseSpeed) + 1) / 2;
            var col = sr.color;
            col.a = Mathf.Lerp(1, pulseFade, t);
            sr.color = col;
        }
        else
        {
            var col = sr.color;
            // At 4 s the pulse is back at cos(4π) = 1 with alpha near 1, so fading at 2 per second
            // takes about half a second.
            col.a -= Time.deltaTime * fadeOutSpeed;
            sr.color = col;
            if (col.a <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.transform.tag == "Item")
        {
            gemCurrency.AddGems(1);
            Debug.LogWarning("Gem collect is playing coin sound");
            AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.coinCollect);
            Destroy(this.gameObject);
            GameObject pickupEffect = Instantiate(pickupParticles, transform.position, Quaternion.identity);
            Destroy(pickupEffect, 1f);
        }
    }
}
