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

        WWW aa = new WWW("http://api.example/game/get18countries.php?platform=" + platform);
        yield return aa;

        Debug.LogWarning(aa.text);
        Debug.LogWarning(aa.error != null);

        if (aa.text.Equals("true") && aa.error == null)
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
