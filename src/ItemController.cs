/*
 * Controls a player item's physics and Spine appearance. Start applies the selected skin, adding a
 * gold trail and sparkle particles for skin index 1. While justBounced is set, FixedUpdate forces
 * the public bounceVel and bounceTorque; SetJustBounced sets that flag for 0.1 s, and a bouncing
 * item passes its vertical speed to items it touches. Update caps spin and switches between the
 * Large Bounce and Idle animations by falling speed.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemController : MonoBehaviour
{

    private Rigidbody2D rb2d;
    
    //bounce info
    [HideInInspector]
    public bool justBounced;
    private const float justBouncedDuration = 0.1f;
    private float justBouncedTimer;
    [HideInInspector]
    public Vector2 bounceVel;
    [HideInInspector]
    public float bounceTorque;
    public float maxAngularVelocity = 360;

    private SkeletonAnimation skelAnim;

    private float mass;
    private float bounciness;
    
    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();

        mass = rb2d.mass;
        bounciness = rb2d.sharedMaterial.bounciness;

        // Both the selected item index and its stored skinIndex must be in range of the skin data.
        var curSkinData = GameManager.instance.skinData.itemSkins[GameData.selectedItem].skins[GameData.items[GameData.selectedItem].skinIndex];
        string itemSkin = curSkinData.skinName;
        skelAnim = GetComponent<SkeletonAnimation>();
        skelAnim.Skeleton.SetSkin(itemSkin);


        if (GameData.items[GameData.selectedItem].skinIndex == 1)
        {
            var trail = GetComponentInChildren<TrailRenderer>();
            var particle = Instantiate(GameManager.instance.sparkleTrailPrefab, trail.transform.position, Quaternion.identity, transform);
            trail.startColor = GameManager.instance.goldTrailStartColour;
            trail.endColor = GameManager.instance.goldTrailEndColour;
            var shape = particle.shape;
            shape.radius = trail.widthMultiplier / 2;
        }
    }

    private void Update() 
    {
        // Caps spin, in degrees per second, to ±maxAngularVelocity while keeping its sign; for
        // example, -500 becomes -360.
        if (Mathf.Abs(rb2d.angularVelocity) > maxAngularVelocity) 
        {
            rb2d.angularVelocity = Mathf.Sign(rb2d.angularVelocity) * maxAngularVelocity;
        }

        justBouncedTimer -= Time.deltaTime;
        if (justBouncedTimer <= 0) justBounced = false;

        ChangeFaces();
    }

    public void SetJustBounced()
    {
        justBounced = true;
        justBouncedTimer = justBouncedDuration;
    }

    private void FixedUpdate()
    {
        // handles setting velocity after bounce in physics for consistency
        if (justBounced)
        {
            // Reapplied on every physics step while the flag holds, so contacts during the window
            // cannot slow the bounce.
            rb2d.velocity = bounceVel;
            rb2d.angularVelocity = Mathf.Clamp(bounceTorque, -maxAngularVelocity, maxAngularVelocity);
        }
    }

    private void OnCollisionStay2D(Collision2D collision) 
    {
        if (justBounced && collision.collider.CompareTag("Item")) 
        {
            var other = collision.collider.GetComponent<ItemController>();
            
            if (!other.justBounced) 
            {
                // The other item's timer is left as it is, so its Update clears the flag on its
                // next frame unless that timer is still positive. Until then, its FixedUpdate
                // applies the bounceVel stored below.
                other.justBounced = true;
                
                // The other item keeps its horizontal speed and takes this item's vertical bounce
                // speed; this item is set back to its own bounceVel.
                other.rb2d.velocity = new Vector2(other.rb2d.velocity.x, bounceVel.y);

                other.bounceVel = other.rb2d.velocity;

                rb2d.velocity = bounceVel;

            }
        }
    }

    public void Heavyify()
    {
    }

    private void ChangeFaces()
    {
        // Falling faster than 3.5 units per second selects Large Bounce. Checking AnimationName
        // first keeps the looping animation from restarting every frame.
        if (rb2d.velocity.y < -3.5 && skelAnim.AnimationName != "Large Bounce")
        {
            try
            {
            skelAnim.state.SetAnimation(0, "Large Bounce", true);
            }
            catch
            {
                // If setting the animation throws, AnimationName stays unchanged, so the attempt
                // and warning repeat every frame while falling fast.
                Debug.LogWarning("No Animation called Large Bounce");
            }
        }
        else if (rb2d.velocity.y >= -3.5 && skelAnim.AnimationName != "Idle") 
        {
            skelAnim.state.SetAnimation(0, "Idle", true);
        }
        
    }

    private IEnumerator BriefHeaviness() 
    {
        rb2d.sharedMaterial.bounciness = 1;
        rb2d.mass = 9999;
        yield return justBouncedDuration;

        rb2d.mass = mass;
        rb2d.sharedMaterial.bounciness = bounciness;

    }
}
