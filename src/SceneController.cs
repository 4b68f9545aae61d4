/*
 * Handles back navigation by mapping the scene name cached in Awake to its parent scene, falling
 * back to a stored previous scene, then plays a click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    #region Fields

	public Scene currentScene;
	public GameObject starPopUp;
	
	#endregion

	#region Methods

    void Awake()
    {
        // Cached once, so OnBackClick always tests the scene this object woke up in.
        currentScene = SceneManager.GetActiveScene();
    }

    public void OnBackClick()
    {
        if(currentScene.name == "LevelSelect" || currentScene.name == "Shop")
        {
            SceneManager.LoadScene("MainMenu");
        }
        else if(currentScene.name == "ItemSelect_0" || currentScene.name == "ItemSelect_1")
        {
            SceneManager.LoadScene("LevelSelect");
        }
		else
		{
            // Any other scene falls back to GameData.prevScene, so that value must hold a loadable
            // scene's build index.
            SceneManager.LoadScene(GameData.prevScene);
		}

		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void OnCoinPopUpClick()
    {
        SceneManager.LoadScene("Shop");
    }

	public void OnStarPopUpClick()
    {
        starPopUp.SetActive(false);
    }

    /// <summary>
    /// Reads the active scene at call time rather than the cached field, and needs no instance.
    /// </summary>
    public static string GetSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

	#endregion
}
