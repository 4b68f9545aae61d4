/*
 * Ends the run when the last item leaves the play area, and otherwise removes split pieces that
 * fall out. OnTriggerExit2D sorts each exit by the PlayerPrefs value DailyLevelRunning, the size
 * of gameManager.multiObject and whether the current object is tagged ItemHolder. A value of 0 can
 * lead to EndSequence and 2 to EndSequenceDaily. Both sequences flash, wait half a second, stop
 * coin and bumper spawning and run the score, panel and star steps. Only EndSequence starts the
 * rewards timer and reports to analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity.Example;
using UnityEngine.Analytics;

public class GameBoundary : MonoBehaviour
{

    public Analytics analytics;
    public GameManager gameManager;

    public GameObject gameOverPanel;

    public RewardsPanel rewardsPanel;

    public GameObject dailyGameOverPanel;

    public ItemStars itemStars;

    public ItemSpawning itemSpawning;

    public Juice juice;



    void OnTriggerExit2D(Collider2D other)
    {

        if (!TouchDetect.instance.gameStarted) return;
        
        // First death case: the current object is an ItemHolder and at most one extra piece
        // remains. In each death case, a true result from Tutorial.PlayerDied cancels the end
        // sequence.
        if (other.transform.tag == "Item" && PlayerPrefs.GetInt("DailyLevelRunning") == 0 && gameManager.multiObject.Count <= 1 && GameManager.instance.currentObject.tag == "ItemHolder")
        {
            if (Tutorial.instance.PlayerDied()) return;
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
            StartCoroutine(EndSequence());
            
        }
        else if (other.transform.tag == "Item" && PlayerPrefs.GetInt("DailyLevelRunning") == 0 && gameManager.multiObject.Count < 1 && GameManager.instance.currentObject.tag != "ItemHolder")
        {
            // Second death case: no extra pieces remain and the current object is not an
            // ItemHolder.
            if (Tutorial.instance.PlayerDied()) return;
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
            StartCoroutine(EndSequence());
        }
        else if (other.transform.tag == "Item" && PlayerPrefs.GetInt("DailyLevelRunning") == 0 && gameManager.multiObject.Count <= 1 && GameManager.instance.currentObject.tag != "ItemHolder" && gameManager.mainObjGone && gameManager.multiObject.Contains(other.gameObject))
        {
            // Third death case: the main object has already left, and the piece leaving now is the
            // last one in multiObject.
            if (Tutorial.instance.PlayerDied()) return;
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
            StartCoroutine(EndSequence());
        }
        else
        {
            // Every other exit lands here, including non-Item tags and daily mode. A tracked piece
            // is dropped and destroyed, while the main object's exit is only recorded in
            // mainObjGone so the third case can end the run later.
            if (gameManager.multiObject.Contains(other.gameObject))
            {
                gameManager.multiObject.Remove(other.gameObject);
                AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
                Destroy(other.gameObject);
            }
            if (gameManager.currentObject == other.gameObject)
            {
                gameManager.mainObjGone = true;
            }
        }

        // Runs after the block above, so a piece it just removed already lowers this count. For
        // example, with two tracked pieces in daily mode, one Item-tagged piece leaving is
        // removed, Count becomes 1, and the daily end sequence starts.
        if (other.transform.tag == "Item" && PlayerPrefs.GetInt("DailyLevelRunning") == 2 && gameManager.multiObject.Count <= 1)
        {
            if (gameManager.inTutorial)
            {
                AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
                Tutorial.instance.PlayerDied();
                return;
            }
            StartCoroutine(EndSequenceDaily());
        }
        else if (gameManager.multiObject.Contains(other.gameObject))
        {
            AudioManager.instance.PlaySoundEffect(AudioManager.instance.deathSound);
            gameManager.multiObject.Remove(other.gameObject);
            Destroy(other.gameObject);
        }
    }

    IEnumerator EndSequence()
    {
        juice.WhiteFlash();
        yield return new WaitForSeconds(0.5f);
        // Clearing coinSpawnAllowed also makes live coin, bumper and gem pickups destroy
        // themselves in their Update.
        itemSpawning.coinSpawnAllowed = false;
        itemSpawning.bumperSpawnAllowed = false;
        rewardsPanel.startTimer();
        gameManager.SavePrevScore();
        gameManager.DynamicScore();
        gameOverPanel.GetComponent<GameOverPanel>().UpdateScoreDisplay();
        itemStars.StarCalculator(GameData.selectedItem, gameManager.newScore);
        analytics.EndGame(gameManager.currentObject.name, gameManager.newScore);

    }

    IEnumerator EndSequenceDaily()
    {
        juice.WhiteFlash();
        yield return new WaitForSeconds(0.5f);
        itemSpawning.coinSpawnAllowed = false;
        itemSpawning.bumperSpawnAllowed = false;
        dailyGameOverPanel.SetActive(true);
        gameManager.SavePrevScore();
        gameOverPanel.GetComponent<GameOverPanel>().UpdateScoreDisplay();
        itemStars.StarCalculator(GameData.selectedItem, gameManager.newScore);
    }
}
