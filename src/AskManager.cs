using UnityEngine;
using System.Collections;

public class AskManager : MonoBehaviour {

    public GameObject shadow;
    public bool disable;


    void Start()
    {
        if (disable || SaveManager.Instance.IsAskingDisable())
        {
            Application.LoadLevel("Main");
        }
        else
        {
            shadow.SetActive(false);
            AdsManager.Instance.RequestInterstitial18();
        }
        
    }

    private IEnumerator CheckSceneActive()
    {
#if UNITY_ANDROID
        string platform = "ANDROID";
        #elif UNITY_IOS
        string platform = "IOS";
#else
        string platform = "OTHER";
        #endif

        WWW request = new WWW("http://api.example/game/get18countries.php?platform=" + platform);
        yield return request;

        Debug.LogWarning(request.text);
        Debug.LogWarning(request.error != null);

        if (request.text.Equals("true") && request.error == null)
        {
            shadow.SetActive(false);
            AdsManager.Instance.RequestInterstitial18();
        }
        else
        {
            NavigationManager.Instance.LoadLevel("Main");
        }
    }
}
