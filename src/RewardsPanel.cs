using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the rewards panel, then after timeAmount seconds swaps to the game-over panel and starts
/// the score count-up.
/// </summary>
public class RewardsPanel : MonoBehaviour
{
    public Juice juice;

    public GameObject gameOverPanel;
    public GameObject rewardsPanel;

    public Button reviveButton;
    public Button coinBoostButton;

    private bool timerStart;
    private float timer;

    public int timeAmount = 5;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;

        if (GameData.isRevived == true)
        {
            reviveButton.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(timerStart == true)
        {
            timer += Time.deltaTime;
        }
        
        if(timer >= timeAmount)
        {
            // Cleared so the panels switch and the count-up starts only once.
            timer = 0;
            timerStart = false;
            rewardsPanel.SetActive(false);
            gameOverPanel.SetActive(true);
            juice.ScoreDisplay();
        }
    }

    public void startTimer()
    {
        timerStart = true;
        rewardsPanel.SetActive(true);
    }

    public void SkipTimer()
    {
        // Setting timer to timeAmount makes the next Update close the panel, whether or not the
        // timer was started.
        timer = timeAmount;
    }

    /// <summary>
    /// Starts the run again with the score kept by SavePrevScore; isRevived then keeps this
    /// button off until a new run is chosen in item select.
    /// </summary>
    public void OnReviveClick()
    {
        GameData.SetRevived(true);
        SceneManager.LoadScene("Game");
    }
}
