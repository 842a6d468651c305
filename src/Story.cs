/*
 * Steps through cutscenes in response to calls, saving progress under the storyCount preference
 * key. Story0 to Story5 each show a cut image, replace the previous speech bubble and set
 * storyCount to one past their number. Story6 runs only at storyCount 6. It blacks out the image
 * and, after ten seconds, shows the first ending button. Story7 to Story10 carry the ending
 * through more bubbles and a second ten-second button, then hide the scene. CallSeason2Story shows
 * season two text and art only for the step storyCount expects, then advances the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Story : MonoBehaviour
{
    public ETCCanvas etc;

    public Image story_img;
    public GameObject etcCanvas;
    public GameObject story_obj;
    /// <summary>
    /// This is the progress marker. Every step that advances it also saves it to PlayerPrefs.
    /// Story6 and CallSeason2Story check it so that out-of-order calls do nothing.
    /// </summary>
    public int storyCount;

    public Sprite[] cutScene = new Sprite[7];
    public GameObject[] speechBubble = new GameObject[10];

    public GameObject EndingButton1;
    public GameObject EndingButton2;

    public Sprite[] season2CutScene = new Sprite[5];
    public string[] Season2Text = new string[5];
    public Text Season2StoryText;
    public GameObject season2Story;

    public void Story0()
    {
        story_img.sprite = cutScene[0];
        // Each step hides the previous bubble and shows its own. Story0 hides none, so it expects
        // every bubble to be off already.
        speechBubble[0].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 1;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story1()
    {
        story_img.sprite = cutScene[1];

        speechBubble[0].SetActive(false);
        speechBubble[1].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 2;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story2()
    {
        story_img.sprite = cutScene[2];

        speechBubble[1].SetActive(false);
        speechBubble[2].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 3;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story3()
    {
        story_img.sprite = cutScene[3];

        speechBubble[2].SetActive(false);
        speechBubble[3].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 4;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story4()
    {
        story_img.sprite = cutScene[4];

        speechBubble[3].SetActive(false);
        speechBubble[4].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 5;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story5()
    {
        story_img.sprite = cutScene[5];

        speechBubble[4].SetActive(false);
        speechBubble[5].SetActive(true);

        story_obj.SetActive(true);
        etcCanvas.SetActive(true);

        storyCount = 6;
        PlayerPrefs.SetInt("storyCount", storyCount);
    }

    public void Story6()
    {
        if (storyCount == 6)
        {
            // Clearing the sprite and setting opaque black leaves a plain black panel. Story7 and
            // Story10 set the colour back to white.
            story_img.sprite = null;
            story_img.GetComponent<Image>().color = new Color(0, 0, 0, 1);

            speechBubble[5].SetActive(false);
            speechBubble[6].SetActive(true);

            story_obj.SetActive(true);
            etcCanvas.SetActive(true);

            storyCount = 7;
            PlayerPrefs.SetInt("storyCount", storyCount);

            // EndingButton1 appears only after Ending1 has waited ten seconds, and Story7 hides it
            // again.
            StartCoroutine(Ending1());
        }
    }

    public void Story7()
    {
        EndingButton1.SetActive(false);
        
        story_img.sprite = cutScene[6];
        story_img.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        speechBubble[6].SetActive(false);
        speechBubble[7].SetActive(true);
    }

    public void Story8()
    {
        speechBubble[7].SetActive(false);
        speechBubble[8].SetActive(true);
    }

    public void Story9()
    {
        story_img.GetComponent<Image>().color = new Color(0, 0, 0, 1);

        speechBubble[8].SetActive(false);
        speechBubble[9].SetActive(true);

        // EndingButton2 appears ten seconds later, and Story10 hides it.
        StartCoroutine(Ending2());
    }

    IEnumerator Ending1()
    {
        yield return new WaitForSeconds(10f);
        EndingButton1.SetActive(true);
    }

    IEnumerator Ending2()
    {
        yield return new WaitForSeconds(10f);
        EndingButton2.SetActive(true);
    }

    public void Story10()
    {
        // Ends the sequence by hiding the button, both story objects and the last bubble.
        // Resetting to white keeps later images from showing tinted.
        EndingButton2.SetActive(false);

        story_obj.SetActive(false);
        etcCanvas.SetActive(false);
        speechBubble[9].SetActive(false);

        story_img.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    public void CallSeason2Story(int n)
    {
        // Steps 7 to 9 use index n minus 7. For example, n = 8 with storyCount 8 shows entry 1 and
        // saves 9. Any n that differs from storyCount is ignored.
        if(n == storyCount && n < 10)
        {
            n -= 7;

            Season2StoryText.text = Season2Text[n];
            story_img.sprite = season2CutScene[n];
            story_obj.SetActive(true);
            etcCanvas.SetActive(true);
            season2Story.SetActive(true);

            storyCount += 1;
            PlayerPrefs.SetInt("storyCount", storyCount);
        }
        else if(n == 12&& storyCount == 10)
        {
            // From storyCount 10 the accepted number jumps ahead. n = 12 at 10 plays entry 3 and
            // saves 11, and n = 13 at 11 plays entry 4 and saves 12. n = 10 or 11 is never
            // accepted.
            Season2StoryText.text = Season2Text[3];
            story_img.sprite = season2CutScene[3];
            story_obj.SetActive(true);
            etcCanvas.SetActive(true);
            season2Story.SetActive(true);

            storyCount += 1;
            PlayerPrefs.SetInt("storyCount", storyCount);
        }
        else if (n == 13 && storyCount == 11)
        {
            Season2StoryText.text = Season2Text[4];
            story_img.sprite = season2CutScene[4];
            story_obj.SetActive(true);
            etcCanvas.SetActive(true);
            season2Story.SetActive(true);

            storyCount += 1;
            PlayerPrefs.SetInt("storyCount", storyCount);
        }
    }

    public void Season2StoryClose()
    {
        season2Story.SetActive(false);
        etc.CloseEtc();
    }
}
