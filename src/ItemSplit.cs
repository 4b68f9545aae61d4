/*
 * Splits a melon or banana item into pieces when a Player-tagged trigger enters it. The first
 * piece becomes GameManager's currentObject and the rest join multiObject, while the split item
 * leaves that list and is destroyed. Spawned pieces that carry ItemSplit ignore the player for
 * colDisableDuration, so they cannot split again straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSplit : MonoBehaviour
{
    public List<GameObject> components;
    private GameManager gm;
    private bool ignorePlayer;
    public bool melon;
    public bool banana;

    /// <summary>
    /// True for an item placed directly; a split clears it on each new piece right after
    /// Instantiate, before that piece's Start runs.
    /// </summary>
    private bool og = true;

    public float colDisableDuration = 0.1f;

    void Start()
    {
        gm = GameManager.instance;
        if (!og)
            StartCoroutine(DisableCollider());
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !ignorePlayer)
        {
            gm.multiObject.Remove(this.gameObject);
            for (int i = 0; i < components.Count; i++)
            {
                GameObject obj = null;
                var spawnPos = transform.position;
                var objRot = transform.rotation.eulerAngles;
                if (melon) 
                {
                    // Melon halves are placed 0.7 apart, the second mirrored 180° about y, and
                    // launched at speed 8 upward with ±1 sideways. Any index past 0 goes to the
                    // right side.
                    spawnPos = new Vector3(transform.position.x + (i == 0 ? -0.35f : 0.35f), transform.position.y, 0);
                    objRot = new Vector3(0, (i == 0 ? 0 : 180), 0);
                    obj = Instantiate(components[i], spawnPos, Quaternion.Euler(objRot));
                    obj.GetComponent<Rigidbody2D>().velocity = new Vector3((i == 0 ? -1 : 1), 8, 0);
                } else if (banana)
                {
                    spawnPos = new Vector3(transform.position.x + (i == 0 ? -0.45f : 0.45f), transform.position.y, 0);
                    objRot = new Vector3(0, 0, 0);
                    obj = Instantiate(components[i], spawnPos, Quaternion.Euler(objRot));
                    obj.GetComponent<Rigidbody2D>().velocity = new Vector3((i == 0 ? -1 : 1), 8, 0);
                } else {
                    // With neither flag set, it returns before spawning or destroying anything.
                    return;
                }
                if (obj.GetComponent<ItemSplit>() != null) 
                {
                    obj.GetComponent<ItemSplit>().og = false;
                }
                if (i == 0)
                {
                    // Piece 0 takes over as the main object, so mainObjGone is reset for
                    // GameBoundary's checks.
                    gm.currentObject = obj;
                    gm.mainObjGone = false;
                }
                else
                {
                    gm.multiObject.Add(obj);
                }
            }
            Destroy(this.gameObject);
        }
    }

    private IEnumerator DisableCollider()
    {
        ignorePlayer = true;
        yield return new WaitForSeconds(colDisableDuration);
        ignorePlayer = false;
    }

    void OnDestroy() 
    {
        // Keeps multiObject free of destroyed pieces, whatever destroyed them; removing an absent
        // entry does nothing.
        gm.multiObject.Remove(this.gameObject);
    }
}
