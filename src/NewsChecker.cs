/*
 * On start, downloads a news text and compares it with the text saved in PlayerPrefs. When they
 * differ, the attention tween runs. Opening the news page saves the current text so the tween
 * stays off next time.
 */
using UnityEngine;
using System.Collections;

public class NewsChecker : MonoBehaviour {

    public TweenAlpha tween;

    private string lastNews;
    private string currentNews;
    public string newsFileURL = "http://studio.example/News/new.txt";
    public string jujuNewsUrl = "https://studio.example/en.home.html";

    IEnumerator Start()
    {
        resetTween();
        // Loaded before the download so the comparison uses the text from the last time the page
        // was opened.
        lastNews = PlayerPrefs.GetString("JUJUNEWS"); 

        WWW link = new WWW(newsFileURL);

        // Waits for the download to finish; on an error the tween stays off.
        yield return link;

        if (link.error == null)
        {
            currentNews = link.text;
            checkCurrentNewsNumber();
        }
        else
        {
            resetTween();
        }
    }

    void checkCurrentNewsNumber()
    {
        if (currentNews != lastNews)
        {
            enableTween();
        }
        else
        {
            resetTween();
        }
    }

    public void resetTween()
    {
        if (tween)
        {
            tween.enabled = false;
            // Resetting after the enabled change returns the tween to its start state in both
            // helpers.
            tween.Reset();
        }
    }

    public void enableTween()
    {
        if (tween)
        {
            tween.enabled = true;
            tween.Reset();
        }
    }

    public void saveCurrentNews()
    {
        PlayerPrefs.SetString("JUJUNEWS", currentNews);
    }

    public void openJujuNews()
    {
        Application.OpenURL(jujuNewsUrl);
        saveCurrentNews();
        resetTween();
    }
}
