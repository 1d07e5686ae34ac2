/*
 * Runs a step-by-step tutorial overlay. StartTutorial picks Main if it is not passed, otherwise
 * TwoColors when not passed and the level has more than one non-help material. It then fills a
 * table holding every flag as false and shows the first text. Other code raises flags through
 * SetFlag on the static instance. Each frame, a set flag for the current step hides its arrows and
 * shows the next text, and a set Win flag marks the tutorial passed and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public TutorialProp[] tutProps;
    public TextMesh text1;
    public TextMesh text2;
    private TutorialProp currentTutorialProp;
    private int currentTextNum;
    public Dictionary<TutorialFlagType, bool> flags = new Dictionary<TutorialFlagType, bool>();
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static Tutorial I;

    void Awake()
    {
        I = this;
    }

    public bool TutorialNow()
    {
        return currentTutorialProp != null;
    }

    public void StartTutorial()
    {
        if (!SaveManager.Instance.IsTutorialPassed(TutorialType.Main))
        {
            currentTutorialProp = tutProps[(int)TutorialType.Main - 1];
        } else if (!SaveManager.Instance.IsTutorialPassed(TutorialType.TwoColors) && 
            MainController.Instance.objTrueMeshRenderer.materials.Length - MainController.Instance.levelProps.helpMaterialsCount > 1)
        {
            currentTutorialProp = tutProps[(int)TutorialType.TwoColors - 1];
        }
        // Runs even when no tutorial was chosen, and Add throws on a key already present, so
        // StartTutorial must run once per instance.
        FillDictionary();
        if (currentTutorialProp != null)
        {
            NextText();
        }
    }

    void Update()
    {
        // The table is empty until StartTutorial fills it, and the lookups below would throw on
        // missing keys.
        if (flags.Count == 0)
        {
            return;
        }
        if (currentTutorialProp != null && currentTextNum < currentTutorialProp.texts.Length)
        {
            CheckNextStep();
        }
        // Still checked after the last text, so Win can end a tutorial whose steps are all done.
        CheckWin();
    }

    void CheckWin()
    {
        if (flags[TutorialFlagType.Win] && currentTutorialProp != null)
        {
            SaveManager.Instance.SetTutorialPassed(currentTutorialProp.tutType);
            Destroy(gameObject);
        }
    }

    public void SetFlag(TutorialFlagType tft)
    {
        flags[tft] = true;
    }

    void FillDictionary()
    {
        foreach (var item in System.Enum.GetValues(typeof(TutorialFlagType)))
        {
            flags.Add((TutorialFlagType)item, false);
        }
    }

    void CheckNextStep()
    {
        if (flags[currentTutorialProp.texts[currentTextNum].flagToOff])
        {
            // Cleared so the click that ended this step cannot also end a next step waiting on
            // Clicked.
            flags[TutorialFlagType.Clicked] = false;
            if (currentTutorialProp.texts[currentTextNum].arrows != null)
            {
                currentTutorialProp.texts[currentTextNum].arrows.SetActive(false);
            }
            currentTextNum++;
            NextText();
        }
    }

    void NextText()
    {
        text1.text = string.Empty;
        text2.text = string.Empty;
        // Once currentTextNum reaches the length, both texts stay empty and Update stops checking
        // steps.
        if (currentTextNum < currentTutorialProp.texts.Length)
        {
            text1.text = currentTutorialProp.texts[currentTextNum].upText ? Lang.ins.Translate(currentTutorialProp.texts[currentTextNum].text) : string.Empty;
            text2.text = !currentTutorialProp.texts[currentTextNum].upText ? Lang.ins.Translate(currentTutorialProp.texts[currentTextNum].text) : string.Empty;
            if (currentTutorialProp.texts[currentTextNum].arrows != null)
            {
                currentTutorialProp.texts[currentTextNum].arrows.SetActive(true);
            }
        }        
    }
}
[System.Serializable]
public class TutorialProp
{
    public TutorialText[] texts;
    public TutorialType tutType;
}
[System.Serializable]
public class TutorialText
{
    public string text;
    public GameObject arrows;
    public TutorialFlagType flagToOff;
    public bool upText;
}
