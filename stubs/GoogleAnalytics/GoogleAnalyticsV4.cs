// Stand-in for the Google Analytics plugin (GoogleAnalyticsV4): prints each hit instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {

	public static GoogleAnalyticsV4 instance;

	void Awake () {
		instance = this;
	}

	public void StartSession () {
		Debug.Log("Analytics: session started");
	}

	public void LogScreen (string title) {
		Debug.Log("Analytics: screen " + title);
	}

	public void LogEvent (EventHitBuilder builder) {
		Debug.Log("Analytics: event " + builder.category + " " + builder.action + (builder.label == null ? "" : " " + builder.label));
	}
}

public class EventHitBuilder {

	internal string category, action, label;

	public EventHitBuilder SetEventCategory (string eventCategory) {
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction (string eventAction) {
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel (string eventLabel) {
		label = eventLabel;
		return this;
	}
}
