using UnityEngine;
using UnityEngine.Video;

public class TutorialVideo : MonoBehaviour
{
    public GameObject tutorial;
    public GameObject video;

    // Start is called before the first frame update
    void Start()
    {
        // Shows the tutorial object while showTutorial is true and hides it once it has been seen.
        if (GameData.showTutorial == true)
        {
            tutorial.SetActive(true);
        }
        else
        {
            //Don't show the tutorial
            tutorial.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clearing showTutorial marks the tutorial as seen for later scenes. The video is stopped as
    /// the object is hidden.
    /// </summary>
    public void OnConfirmClick()
    {
        GameData.showTutorial = false;
        tutorial.SetActive(false);
        video.GetComponent<VideoPlayer>().Stop();
    }
}
