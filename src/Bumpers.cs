/*
 * Slides two bumpers in from the screen edges and back out. A timer rises while bumpersActive is
 * set and falls otherwise. ActivateBumpers sets the flag; once IncrementBounceCount calls reach
 * bounceLimit, Update clears it and hides both bumpers when the timer is back at zero.
 */
using UnityEngine;

public class Bumpers : MonoBehaviour
{
    public GameObject bumperLeft;
    public GameObject bumperRight;

    private int bounceCount;
    public int bounceLimit = 1;

    private float bumperHalfWidth;
    private float sceneHalfWidth;

    private float moveTimer;
    private const float moveDuration = .5f;

    private bool bumpersActive;
    
    private void Start()
    {
        bounceCount = 0;
        bumperHalfWidth = bumperLeft.GetComponent<SpriteRenderer>().bounds.extents.x;
        // World x of the camera's right viewport edge; the left edge is taken as its negative.
        sceneHalfWidth = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
    }
    
    private void Update()
    {
        // Retracts once the count reaches bounceLimit, also when it passed the limit in one frame.
        if (bounceCount >= bounceLimit)
        {
            bumpersActive = false;
        }
        // The timer moves by 1 / moveDuration per second, so sliding fully in or out takes 0.5 s.
        moveTimer += (bumpersActive ? 1 : -1) * Time.deltaTime / moveDuration;
        if (moveTimer <= 0 && !bumpersActive)
        {
            bumperLeft.SetActive(false);
            bumperRight.SetActive(false);
            bounceCount = 0;
            return;
        }
        moveTimer = Mathf.Clamp01(moveTimer);
        // Maps the eased timer onto -1..1: an eased 0 gives -1, putting the left bumper at
        // -sceneHalfWidth - bumperHalfWidth, fully off screen; an eased 1 gives +1, at
        // -sceneHalfWidth + bumperHalfWidth.
        var moveAmount = EasingFunctions.EaseOutQuad(moveTimer) * 2 - 1;
        bumperLeft.transform.position = Vector3.right * (-sceneHalfWidth + bumperHalfWidth * moveAmount);
        bumperRight.transform.position = Vector3.right * (sceneHalfWidth - bumperHalfWidth * moveAmount);
    }

    public void ActivateBumpers()
    {
        bumpersActive = true;
        bounceCount = 0;
        bumperLeft.SetActive(true);
        bumperRight.SetActive(true);
        // Starts both bumpers fully out (moveAmount -1). moveTimer is left unchanged, so the next
        // Update places them wherever the timer points.
        bumperLeft.transform.position = Vector3.right * (-sceneHalfWidth - bumperHalfWidth);
        bumperRight.transform.position = Vector3.right * (sceneHalfWidth + bumperHalfWidth);
    }

    public void IncrementBounceCount()
    {
        bounceCount++;
    }
}
