using UnityEngine;

public class BumperCollide : MonoBehaviour
{
    public Bumpers bumpers;

    //When an item collides with the bumper, it should increment bounce count
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Counted on exit, so each contact adds one bounce.
        if (collision.collider.transform.tag == "Item")
        {
            bumpers.IncrementBounceCount();
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.bumperBounce);
        }
    }
}
