/*
 * Walks the player through a fixed chain of highlighted controls. Awake fills both text arrays
 * from LanguageMng entries starting at 7 and 11, then opens the first step. Most later steps
 * change the text, hide the current highlight and show the next control with its effect. Two steps
 * wait on timers before offering the next control. Tutorial1End closes the panels that are still
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public SoldierAndWeapon saw;

    public Button tutorial1Button;
    public GameObject tutorial1ButtonEffect;
    public Toggle tutorial1Toggle;
    public GameObject tutorial1ToggleEffect;

    public GameObject etcCanvas;
    public GameObject tutorial;

    public GameObject tutorial1;
    public Text tutorial1Text;
    public Text tutorial2Text;
    public string[] tutorial1String;
    public string[] tutorial2String;

    public GameObject tutorialSpeechBubbleUp;
    public GameObject tutorialSpeechBubbleDown;
    public Toggle tutorialWarToggle;
    public GameObject tutorialWarToggleEffect;
    public Button tutorialFirstCityButton;
    public GameObject tutorialFirstCityButtonEffect;
    public Button tutorialStartWarButton;
    public GameObject tutorialStartWarButtonEffect;

    public GameObject mapCanvas;
    public GameObject moneyEffect;
    public GameObject tutorialEndButton;

    private void Awake()
    {
        // The same three language values switch both tutorial texts to the Arial font from
        // LanguageMng.
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 ||
            Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 ||
            Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            tutorial1Text.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            tutorial2Text.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }

        for (int i = 0; i < tutorial1String.Length; i++)
        {
            // String i comes from entry i + 7. A four-entry tutorial1String therefore reads
            // entries 7 to 10, ending just before tutorial2String's first entry at 11.
            tutorial1String[i] = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 7].Content;
        }

        for (int i = 0; i < tutorial2String.Length; i++)
        {
            tutorial2String[i] = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 11].Content;
        }

        // Because Awake calls the first step, the tutorial opens every time this component wakes.
        Tutorial1_1();
    }

    public void Tutorial1_1()
    {
        tutorialSpeechBubbleUp.SetActive(true);
        tutorial1Text.text = tutorial1String[0];
        tutorial1Toggle.gameObject.SetActive(true);
        tutorial1ToggleEffect.gameObject.SetActive(true);


        tutorial.SetActive(true);
        etcCanvas.SetActive(true);
        tutorial1.SetActive(true);
    }

    public void Tutorial1_2()
    {
        tutorial1Text.text = tutorial1String[1];
        tutorial1Toggle.gameObject.SetActive(false);
        tutorial1ToggleEffect.gameObject.SetActive(false);
        tutorial1Button.gameObject.SetActive(true);
        tutorial1ButtonEffect.gameObject.SetActive(true);
    }

    public void Tutorial1_3()
    {
        tutorial1Text.text = tutorial1String[2];
        tutorial1Button.gameObject.SetActive(false);
        tutorial1ButtonEffect.gameObject.SetActive(false);
        // Five seconds later text 3 appears along with the war toggle and its highlight.
        StartCoroutine(tutorialWar());
    }

    IEnumerator tutorialWar()
    {
        yield return new WaitForSeconds(5f);
        tutorial1Text.text = tutorial1String[3];
        tutorialWarToggle.gameObject.SetActive(true);
        tutorialWarToggleEffect.SetActive(true);
    }

    public void tutorial1_4()
    {
        tutorialWarToggle.gameObject.SetActive(false);
        tutorialWarToggleEffect.SetActive(false);

        tutorialSpeechBubbleUp.SetActive(false);
        tutorialSpeechBubbleDown.SetActive(true);

        tutorial2Text.text = tutorial2String[0];
        // This adds 4 to soldier slot 0's population. Its shown Text changes only when
        // DisplaySoldier(0) runs on that component.
        saw.soldierPop[0] += 4;

        tutorialFirstCityButton.gameObject.SetActive(true);
        tutorialFirstCityButtonEffect.SetActive(true);
    }

    public void tutorial1_5()
    {
        tutorial2Text.text = tutorial2String[1];
        tutorialFirstCityButton.gameObject.SetActive(false);
        tutorialFirstCityButtonEffect.SetActive(false);
        tutorialStartWarButton.gameObject.SetActive(true);
        tutorialStartWarButtonEffect.SetActive(true);
    }

    public void tutorial1_6()
    {
        // The step runs as a coroutine so it can wait eight seconds between showing text 2 and
        // showing the result.
        StartCoroutine(FirstCityWar());
    }

    IEnumerator FirstCityWar()
    {
        tutorial2Text.text = tutorial2String[2];
        tutorialStartWarButton.gameObject.SetActive(false);
        tutorialStartWarButtonEffect.SetActive(false);
        yield return new WaitForSeconds(8f);


        // After the wait the map is hidden, the money effect is shown and text 3 offers the end
        // button.
        mapCanvas.SetActive(false);
        moneyEffect.SetActive(true);

        tutorial2Text.text = tutorial2String[3];
        tutorialEndButton.SetActive(true);
    }

    public void Tutorial1End()
    {
        // Undoes what the earlier steps left on: the money effect, the end button, the lower
        // bubble and the three tutorial containers.
        moneyEffect.SetActive(false);
        tutorialEndButton.SetActive(false);

        tutorialSpeechBubbleDown.SetActive(false);
        tutorial.SetActive(false);
        etcCanvas.SetActive(false);
        tutorial1.SetActive(false);
    }
}
