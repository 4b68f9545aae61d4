using UnityEngine;

/// <summary>
/// Keeps one music object across scene loads; clearing GameData.musicPlaying destroys it.
/// </summary>
public class BackgroundMusic : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A menu loaded again brings its own copy: the one already kept stays the only one.
        if (FindObjectsOfType<BackgroundMusic>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        GameData.musicPlaying = true;
        DontDestroyOnLoad(gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        if(!GameData.musicPlaying)
        {
            Destroy(gameObject);
        }
    }
}
