/*
 * Drives the credits screen. On Start it fills each credits heading from the shared Languages
 * tables for the current GameData.langNum. It also exposes button handlers that close the screen
 * with a click sound or open fixed external pages. Every label exists twice, as a standard object
 * and a Korean one. UpdateText activates exactly one set of nine and writes strings only into that
 * set, so the inactive set keeps whatever text it already had.
 */
using TMPro;
using UnityEngine;

public class Credits : MonoBehaviour
{
    /// <summary>
    /// Holds the localised string tables. Every entry used here is indexed by GameData.langNum, so
    /// each table needs an entry at every language index that can be selected.
    /// </summary>
    public Languages languages;

    public GameObject creditsUI;

    public GameObject credits;
    /// <summary>
    /// These text references are not cached at Start. UpdateText fetches them from their
    /// GameObjects each time it runs.
    /// </summary>
    TextMeshProUGUI creditsText;

    public GameObject programming;
    TextMeshProUGUI programmingText;

    public GameObject programming2;
    TextMeshProUGUI programming2Text;

    public GameObject visuals;
    TextMeshProUGUI visualsText;

    public GameObject design;
    TextMeshProUGUI designText;

    public GameObject music;
    TextMeshProUGUI musicText;

    public GameObject animator;
    TextMeshProUGUI animationText;

    public GameObject thanks;
    TextMeshProUGUI thanksText;

    public GameObject localisation;
    TextMeshProUGUI localisationText;

    /// <summary>
    /// Korean counterparts of the nine labels above. They are shown only when langNum is 4 and
    /// hidden otherwise.
    /// </summary>
    public GameObject creditsKorean;
    TextMeshProUGUI creditsTextKorean;

    public GameObject programmingKorean;
    TextMeshProUGUI programmingTextKorean;

    public GameObject programming2Korean;
    TextMeshProUGUI programming2TextKorean;

    public GameObject visualsKorean;
    TextMeshProUGUI visualsTextKorean;

    public GameObject designKorean;
    TextMeshProUGUI designTextKorean;

    public GameObject musicKorean;
    TextMeshProUGUI musicTextKorean;

    public GameObject animationKorean;
    TextMeshProUGUI animationTextKorean;

    public GameObject thanksKorean;
    TextMeshProUGUI thanksTextKorean;

    public GameObject localisationKorean;
    TextMeshProUGUI localisationTextKorean;

    void Start()
    {
        UpdateText();
    }

    public void OnBackClick()
    {
        // Hides the whole credits panel assigned in creditsUI, not necessarily this component's
        // own object. The click sound goes through the AudioManager singleton, so one must exist
        // in the scene.
        creditsUI.SetActive(false);
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void onTorteToFacebookClick()
    {
        // Each link handler opens a fixed external page through Application.OpenURL.
        Application.OpenURL("https://www.facebook.com/examplegamestudio/");
    }

    public void onTorteToTwitterClick()
    {
        Application.OpenURL("https://twitter.com/ExampleGameStudio");
    }
    public void onChrisTwitterClick()
    {
        Application.OpenURL("https://twitter.com/example_dev_one");
    }

    public void onJoshTwitterClick()
    {
        Application.OpenURL("https://twitter.com/example_dev_two");
    }

    public void onReidTwitterClick()
    {
        Application.OpenURL("https://twitter.com/example_artist");
    }

    public void onSarahTwitterClick()
    {
        Application.OpenURL("https://twitter.com/example_musician");
    }

    public void UpdateText()
    {
        // Read once, so both branches and all the indexing below use the same value for this call.
        int langNumber = GameData.langNum;

        // Index 4 selects the Korean objects. Any other value, including negative values or values
        // above 4, takes this branch and indexes the tables with it directly, so it must be a
        // valid index into every table used below.
        if (langNumber != 4)
        {
            // Standard labels go on and Korean labels go off, so exactly one set is visible
            // whichever language was shown before.
            credits.SetActive(true);
            programming.SetActive(true);
            programming2.SetActive(true);
            visuals.SetActive(true);
            design.SetActive(true);
            music.SetActive(true);
            animator.SetActive(true);
            thanks.SetActive(true);
            localisation.SetActive(true);

            creditsKorean.SetActive(false);
            programmingKorean.SetActive(false);
            programming2Korean.SetActive(false);
            visualsKorean.SetActive(false);
            designKorean.SetActive(false);
            musicKorean.SetActive(false);
            animationKorean.SetActive(false);
            thanksKorean.SetActive(false);
            localisationKorean.SetActive(false);

            creditsText = credits.GetComponent<TextMeshProUGUI>();
            programmingText = programming.GetComponent<TextMeshProUGUI>();
            programming2Text = programming2.GetComponent<TextMeshProUGUI>();
            visualsText = visuals.GetComponent<TextMeshProUGUI>();
            designText = design.GetComponent<TextMeshProUGUI>();
            musicText = music.GetComponent<TextMeshProUGUI>();
            animationText = animator.GetComponent<TextMeshProUGUI>();
            thanksText = thanks.GetComponent<TextMeshProUGUI>();
            localisationText = localisation.GetComponent<TextMeshProUGUI>();

            // The main heading comes from menuTexts, while the section labels come from
            // creditsTexts.
            creditsText.text = languages.menuTexts.credits[langNumber];
            programmingText.text = languages.creditsTexts.programming[langNumber];
            // Both programming labels receive the same creditsTexts.programming entry.
            programming2Text.text = languages.creditsTexts.programming[langNumber];
            visualsText.text = languages.creditsTexts.visuals[langNumber];
            designText.text = languages.creditsTexts.design[langNumber];
            musicText.text = languages.creditsTexts.music[langNumber];
            animationText.text = languages.creditsTexts.animation[langNumber];
            thanksText.text = languages.creditsTexts.thanks[langNumber];
            localisationText.text = languages.creditsTexts.localisation[langNumber];
        }
        else if (langNumber == 4) //Korean
        {
            // Mirrors the branch above: standard labels go off, Korean labels go on, and the same
            // table entries at index 4 are written into the Korean components.
            credits.SetActive(false);
            programming.SetActive(false);
            programming2.SetActive(false);
            visuals.SetActive(false);
            design.SetActive(false);
            music.SetActive(false);
            animator.SetActive(false);
            thanks.SetActive(false);
            localisation.SetActive(false);

            creditsKorean.SetActive(true);
            programmingKorean.SetActive(true);
            programming2Korean.SetActive(true);
            visualsKorean.SetActive(true);
            designKorean.SetActive(true);
            musicKorean.SetActive(true);
            animationKorean.SetActive(true);
            thanksKorean.SetActive(true);
            localisationKorean.SetActive(true);

            creditsTextKorean = creditsKorean.GetComponent<TextMeshProUGUI>();
            programmingTextKorean = programmingKorean.GetComponent<TextMeshProUGUI>();
            programming2TextKorean = programming2Korean.GetComponent<TextMeshProUGUI>();
            visualsTextKorean = visualsKorean.GetComponent<TextMeshProUGUI>();
            designTextKorean = designKorean.GetComponent<TextMeshProUGUI>();
            musicTextKorean = musicKorean.GetComponent<TextMeshProUGUI>();
            animationTextKorean = animationKorean.GetComponent<TextMeshProUGUI>();
            thanksTextKorean = thanksKorean.GetComponent<TextMeshProUGUI>();
            localisationTextKorean = localisationKorean.GetComponent<TextMeshProUGUI>();

            creditsTextKorean.text = languages.menuTexts.credits[langNumber];
            programmingTextKorean.text = languages.creditsTexts.programming[langNumber];
            programming2TextKorean.text = languages.creditsTexts.programming[langNumber];
            visualsTextKorean.text = languages.creditsTexts.visuals[langNumber];
            designTextKorean.text = languages.creditsTexts.design[langNumber];
            musicTextKorean.text = languages.creditsTexts.music[langNumber];
            animationTextKorean.text = languages.creditsTexts.animation[langNumber];
            thanksTextKorean.text = languages.creditsTexts.thanks[langNumber];
            localisationTextKorean.text = languages.creditsTexts.localisation[langNumber];
        }
    }
}
