/*
 * Bounces items that enter the ball's trigger, sending them up toward the top centre of the
 * screen. The bounce direction is mixed from the contact normal and that screen target. Velocity
 * and spin are then reshaped, the result is handed to the item's ItemController, and score, coin
 * and sound updates follow outside the tutorial. A short per-collider block list stops the same
 * item from being bounced twice in one contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BounceDetect : MonoBehaviour
{
    public float bounceStrength = 300f;
    public float reboundStrength = 75f;
    public float pointForceStrength = 10f;
    public float spinStrength = 60f;
    public float colDisableDuration = 0.1f;
    [Range(0f, 1f)]
    public float bounceCorrection = 0.75f;
    [Range(0f, 1f)]
    public float xVelHelp = 0.75f;

    /// <summary>
    /// This is a singleton reference. A newer instance in Awake destroys the older one's GameObject
    /// and takes its place.
    /// </summary>
    public static BounceDetect instance;

    private CircleCollider2D col;
    private Rigidbody2D rb;
    /// <summary>
    /// Entries are added and removed only by DisableItemCollider.
    /// </summary>
    private List<Collider2D> recentBouncedItems = new List<Collider2D>(); //Keep track of recently bounced items so that it won't bounce when it collides a second time

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    private void Start()
    {
        col = GetComponent<CircleCollider2D>();
    }

    //When the ball contacts an item, it should bounce it
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Item") || recentBouncedItems.Contains(other))
            return;
        // This is a zero-length circle cast just wider than the ball, limited to the item's layer,
        // so hit.point gives a contact point that OnTriggerEnter2D itself does not provide.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, col.radius + .05f, Vector2.zero, 0, 1 << other.gameObject.layer);
        rb = other.GetComponent<Rigidbody2D>();
        if (rb && hit)
        {
            Vector2 pCenter = rb.worldCenterOfMass;
            Vector2 normal = (pCenter - (Vector2)transform.position).normalized;
            // The target points from the item to the top centre of the camera view. Halving x
            // afterwards makes it steeper.
            Vector2 target = (Vector2)Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f)) - rb.worldCenterOfMass;
            target = new Vector2(target.x / 2f, target.y).normalized;
            // The dot product is mapped from −1..1 to 0..1 and scaled by bounceCorrection. A
            // normal already along the target gives a blend of 0.75 by default, and an opposite
            // normal gives 0.
            float targetCorrection = Mathf.Clamp01((Vector3.Dot(normal, target) + 1) / 2) * bounceCorrection;
            normal = Vector3.Lerp(normal, target, targetCorrection).normalized;

            // This is only non-zero when the item moves against the bounce normal. It is the speed
            // along that normal, and it adds reboundStrength per unit to the impulse.
            float moveBackCorrection = Vector3.Dot(rb.velocity.normalized, normal) < 0 ? Vector3.Project(rb.velocity, normal).magnitude : 0;

            Vector2 bounceForce = normal * (bounceStrength + moveBackCorrection * reboundStrength);

            // Vertical velocity is dropped and only 1 − xVelHelp of the horizontal velocity is
            // kept, 25% by default, so the impulse alone sets the rise.
            rb.velocity = new Vector2(rb.velocity.x * (1 - xVelHelp), 0);
            rb.AddForce(bounceForce, ForceMode2D.Impulse);
            // Torque is proportional to how far the contact point lies left or right of the ball's
            // centre.
            rb.AddTorque(-(hit.point.x - transform.position.x) * spinStrength, ForceMode2D.Impulse);

            rb.AddForceAtPosition((hit.point - (Vector2)transform.position).normalized * pointForceStrength, hit.point, ForceMode2D.Impulse);

            ItemController itemController = other.GetComponent<ItemController>();
            // These values are read after all impulses have been applied, so the item gets its
            // final post-bounce motion.
            itemController.bounceVel = rb.velocity;
            itemController.bounceTorque = rb.angularVelocity;
            itemController.SetJustBounced();

            if (!GameManager.instance.inTutorial)
            {
                GameManager.instance.IncrementScore();
                CoinCurrency.instance.BulgeCoin();
                AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.bounceSounds[GameData.selectedItem]);
                AudioManager.instance.PlaySoundEffect(AudioManager.instance.coinCollect);
            }

            StartCoroutine(DisableItemCollider(other));
        }
    }

    /// <summary>
    /// Blocks this collider from re-bouncing for colDisableDuration seconds.
    /// </summary>
    private IEnumerator DisableItemCollider(Collider2D col)
    {
        recentBouncedItems.Add(col);
        yield return new WaitForSeconds(colDisableDuration);
        recentBouncedItems.Remove(col);
    }

    private void OnDisable()
    {
        // Empties the list so that no collider stays blocked after the ball is disabled.
        recentBouncedItems.Clear();
    }
}
