/*
 * Bumper pickup that removes itself once coin spawning is switched off. When an Item-tagged
 * collider enters it, it turns the bumpers on, schedules the next bumper pickup, plays a sound and
 * leaves a short particle burst.
 */
using UnityEngine;

public class BumpersCollect : MonoBehaviour
{
    private Bumpers bumpers;
    private ItemSpawning itemSpawning;

    public GameObject pickupParticles;

    void Start()
    {
        bumpers = GameManager.instance.bumpers;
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
            bumpers.ActivateBumpers();
            
            itemSpawning.BumperSpawnOn();
            // Destroy takes effect at the end of the frame, so transform.position is still
            // readable for the particles below.
            Destroy(this.gameObject);
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.bumperCollect);
            GameObject pickupEffect = Instantiate(pickupParticles, transform.position, Quaternion.identity);
            Destroy(pickupEffect, 1f);
        }
    }
}
