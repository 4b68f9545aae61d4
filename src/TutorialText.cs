using UnityEngine;
using TMPro;

public class TutorialText : MonoBehaviour
{
    public Languages languages;

    public GameObject tutorial;
    TextMeshProUGUI tutorialText;

    public GameObject tutorialKorean;
    TextMeshProUGUI tutorialKoreanText;

    // Start is called before the first frame update
    void Start()
    {
        UpdateText();
    }

    /// <summary>
    /// Index 4 shows the Korean object for the tutorial to fade and keeps its text. Other indices
    /// write instructions[langNumber] into the shared object, so that array needs an entry at every
    /// such index.
    /// </summary>
    void UpdateText()
    {
        int langNumber = GameData.langNum;

        tutorialText = tutorial.GetComponent<TextMeshProUGUI>();

        if (langNumber != 4)
        {
            tutorial.SetActive(true);
            tutorialKorean.SetActive(false);

            tutorialText.text = languages.tutorialTexts.instructions[langNumber];
        }
        else if (langNumber == 4) //Korean
        {
            tutorial.SetActive(false);
            tutorialKorean.SetActive(true);
            Tutorial.instance.instructionText = tutorialKorean.GetComponent<TextMeshProUGUI>();
        }
    }
}
