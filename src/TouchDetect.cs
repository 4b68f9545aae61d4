using UnityEngine;

/// <summary>
/// Reads touch or mouse input every frame. Keeps the item's physics off until a new press, then
/// releases it, hides the rope and turns on spawning.
/// </summary>
public class TouchDetect : MonoBehaviour
{
    /// <summary>
    /// Singleton
    /// </summary>
    public static TouchDetect instance;

    public bool IsTouching { get; protected set; }

    public GameObject finger;
    private FingerMovement fingerMove;

    public GameObject item;
    public GameObject rope;
    public GameObject tutorial;

    public GameManager gameManager;
    public ItemSpawning itemSpawning;

    private bool startedSpawning;
    private bool startGame;
    public bool gameStarted;
    private int prevTouchCount;

    void Awake()
    {
        // Singleton
        if (instance != null && instance != this)
        {
            // A newer instance replaces the older one, and the older one's GameObject is
            // destroyed.
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    void Start()
    {
        fingerMove = finger.GetComponent<FingerMovement>();
    }

    private void SetupItem()
    {
        //Getting access to the objects within the gameObject heirarchy
        item = gameManager.currentObject;
        // Only the tags Item and ItemHolder are handled. For a holder, every child needs a
        // Rigidbody2D.
        if (item.tag == "Item")
        {
            item.GetComponent<Rigidbody2D>().simulated = false;
        }
        else if(item.tag == "ItemHolder")
        {
            for (int i = 0; i < item.transform.childCount; i++)
            {
                item.transform.GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        ValidTouchInput();
    }

    /// <summary>
    /// Update is split into parts.
    /// 1. What happens before the game starts. Put the item in the right place to start and make the game wait for user input.
    /// 2. What happens after the game has started. Make the item drop and start the game.
    /// This function is only getting data if it's a valid touch on the screen (e.g. Not on quit or settings buttons)
    /// </summary>
    void ValidTouchInput()
    {
        //If the current item is empty but there is an item to spawn, it will set it up
        if (!item && !gameStarted)
        {
            // A destroyed item reference compares false, so a fresh item is frozen before play
            // starts.
            SetupItem();
        }

        IsTouching = Input.touchCount >= 1 || Input.GetMouseButton(0);
        bool isTouching = IsTouching; //if touching, this is true

        if(startGame == true)
        {
            // A touch count higher than last frame's means a new finger went down. Touch and mouse
            // input both need an item present.
            if ((Input.touchCount > prevTouchCount || Input.GetMouseButtonDown(0)) && item) 
            {
                gameStarted = true;     //This changes the finger timeout to true so that it won't appear anymore, until a player resets
                if (rope.activeSelf == true)
                {
                    RemoveRope();
                }
                if (item.tag == "Item")
                {
                    if (item.GetComponent<Rigidbody2D>().simulated == false)
                    {
                        item.GetComponent<Rigidbody2D>().simulated = true;
                    }
                }
                else if (item.tag == "ItemHolder")
                {
                    for (int i = 0; i < item.transform.childCount; i++)
                    {
                        item.transform.GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                    }
                }
            }

            // Spawning is turned on once. Reset does not clear startedSpawning.
            if (startedSpawning == false && gameManager.inTutorial == false)
            {
                if (Input.touchCount > 0 || Input.GetMouseButton(0))
                {
                    itemSpawning.CoinSpawnOn();
                    itemSpawning.BumperSpawnOn();
                    itemSpawning.GemSpawnOn();
                    startedSpawning = true;
                }
            }
        }
        else if (!tutorial.activeSelf && Input.touchCount == 0)
        {
            // Arming waits until the tutorial object is hidden and no finger is down, so a press
            // held from before cannot start the drop.
            startGame = true;
        }
        if (gameManager.inTutorial == true)
        {
            // During the tutorial the finger is always shown as held.
            isTouching = true;
        }

        fingerMove.MoveFinger(isTouching);

        // Stored last so the next frame can detect a new touch.
        prevTouchCount = Input.touchCount;
    }

    /// <summary>
    /// Re-arms the drop. startGame stays true, so the next new press releases the item again.
    /// </summary>
    public void Reset()
    {
        gameStarted = false;
        rope.SetActive(true);
    }

    private void RemoveRope()
    {
        rope.SetActive(false);
    }
}
