/*
 * Unparents itself at Start, then each physics step drives its Rigidbody2D to the old parent's
 * position and z angle, self-destroying once that parent is gone.
 */
using UnityEngine;

public class SeparateAndFollow : MonoBehaviour
{
    Transform parent;

    void Start()
    {
        parent = transform.parent;
        transform.SetParent(null);
    }

    private void FixedUpdate()
    {
        if (parent == null)
        {
            Destroy(gameObject);
            return;
        }

        GetComponent<Rigidbody2D>().MovePosition(parent.position);
        GetComponent<Rigidbody2D>().MoveRotation(parent.eulerAngles.z);
    }
}
