/*
 * Keeps one analytics component that waits for the GoogleAnalyticsV4 instance, starts its session,
 * and requests a country code when SaveManager reports none sent yet. It then logs a screen
 * whenever the loaded level index changes, and forwards enum-based events as their names.
 */
using UnityEngine;
using System.Collections;

public class AnalManager : MonoBehaviour {

    public static AnalManager Instance = null;
    /// <summary>
    /// -1 matches no level index, so the first Update logs the opening scene.
    /// </summary>
    private int prevScene = -1;

	// Use this for initialization
	void Start () 
    {
        // The first instance wins; later copies destroy their GameObject and return before
        // starting a second session.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(this.gameObject);
            return;
        }

        StartCoroutine(StartAnalSession());
	}

    private IEnumerator SendCountryCode()
    {
        WWW ipform = new WWW("http://api.example/game/getcountrycode.php");
        yield return ipform;
        // A failed request logs nothing.
        if (ipform.error == null)
        {
             AnalManager.Instance.LogEvent(EventCategory.Info, EventAction.Country, ipform.text);
        }
    }

    IEnumerator StartAnalSession()
    {
        // Polls every 0.01 seconds because the analytics instance may not exist yet when Start
        // runs.
        while (GoogleAnalyticsV4.instance == null)
        {
            yield return new WaitForSeconds(0.01f);
        }
        GoogleAnalyticsV4.instance.StartSession();
        if (!SaveManager.Instance.IsCountrySent())
        {
            StartCoroutine(SendCountryCode());
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (prevScene != Application.loadedLevel && GoogleAnalyticsV4.instance != null)
        {
            prevScene = Application.loadedLevel;
            GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);
        }
	}

    public void LogEvent(EventCategory category, EventAction action)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(category.ToString())
            .SetEventAction(action.ToString()));
        }
    }

    public void LogEvent(EventCategory category, EventAction action, string label)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
            .SetEventCategory(category.ToString())
            .SetEventAction(action.ToString())
            .SetEventLabel(label));
        }
    }
}
