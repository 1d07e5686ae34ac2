/*
 * Reports the score from SaveManager to a Google Play Games leaderboard and can open its UI,
 * signing the user in first when needed. Start activates Play Games as the social platform, which
 * the PlayGamesPlatform casts below depend on, and publishes the component through Instance. The
 * IOS region does the same for Game Center through callbacks.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;

public class LeaderboardManager : MonoBehaviour {

	private const string LEADERBOARD_ANDROID = "YOUR_ANDROID_LEADERBOARD_ID";
	private const string LEADERBOARD_IOS = "YOUR_IOS_LEADERBOARD_ID";

	private bool showLbIOS = false;

	public static LeaderboardManager Instance;

	// Use this for initialization
	void Start () {
		PlayGamesPlatform.Activate();
		Instance = this;
		
		if(Social.localUser.authenticated)
		{
			ReportScore();
		}
	}
	
	public void Auth()
	{

	    // The callback is empty, so this only starts sign-in.
	    if (!Social.localUser.authenticated) 
	        Social.localUser.Authenticate((authenticated) => { 
	    });
	}
	
	/// <summary>
	/// With showLeaderboard true, the leaderboard UI opens only after a successful report.
	/// </summary>
	public void ReportScore(bool showLeaderboard = false)
	{
		//Auth if not auth
		if (!Social.localUser.authenticated) 
	        Social.localUser.Authenticate((authenticated) => { 

	            Social.ReportScore(SaveManager.Instance.GetScore(), LEADERBOARD_ANDROID, (success) =>
	            {
	                if (success)
	                {
	                    if(showLeaderboard)
	                        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ANDROID);
	                }
	            });
	    });
		//If auth
		else Social.ReportScore(SaveManager.Instance.GetScore(), LEADERBOARD_ANDROID, (success) =>
		{
			if (success)
			{
				if(showLeaderboard)
				    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ANDROID);
			}
		});
	}
	
	/// <summary>
	/// When signed out, this goes through ReportScore(true), so the UI appears only after sign-in
	/// and a successful report.
	/// </summary>
	public void ShowLeaderboard()
	{
		if(Social.localUser.authenticated)
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ANDROID);
		else ReportScore(true);
	}
#region IOS
	
	void ScoreSubmitted(bool success)
	{
	    if (!success)
	    {
	        Debug.LogWarning("Failed to submit score");
	    }
	    else if (showLbIOS)
	    {
	        GameCenterPlatform.ShowLeaderboardUI(LEADERBOARD_IOS, UnityEngine.SocialPlatforms.TimeScope.AllTime);
	    }
	
	       // The flag is cleared after every submission, success or not.
	       showLbIOS = false;
	}
	
	void Auth(bool success)
	{
	    if (success)
	    {
	        Social.ReportScore(SaveManager.Instance.GetScore(), LEADERBOARD_IOS, ScoreSubmitted);
	    }
	    else
	    {
	        Debug.Log("Failed to report score");
	    }
	}
	
#endregion
}
