/*
 * Runs the end-of-level result screen. UpdateResult starts a coroutine that tints the panel,
 * scales it in and turns three marks to the given thresholds. It then counts a value up toward the
 * final percentage, and on each step it redraws a circular fill, its color and the star rewards.
 * percents is read as three thresholds, lowest first, and UpdateStars uses the three hidden stars
 * that Start creates. When counting ends, the win or lose buttons slide in depending on whether
 * the final value reaches the first threshold, and the outcome is logged as an analytics event.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class Result : MonoBehaviour {

	private const float starY = 0.7f;
	private const float spaceBetweenStars = 0.1f;
	/// <summary>
	/// Percent added per counting step; the loop in GetResult drops to slowSpeed once the first
	/// threshold is reached.
	/// </summary>
	private const float normalSpeed = 0.6f;
	private const float slowSpeed = 0.2f;

	public SpriteRenderer c_back_half, c_full, c_half, c_half2, c_back_half2, c_half_help, start_shadow;
	public SpriteRenderer[] toPaint;
	public Transform[] marks;
	public Transform wonButtons, loseButtons;
	public GameObject starPrefab;
	public Color colorBr, colorSl, colorGl, colorSimple;
	public TextMesh percentsText;
	public bool withTween;

	private List<GameObject> stars;
	/// <summary>
	/// Set only in GetResult; UpdateColor, UpdateCircle and UpdateStars all index it, so they need
	/// GetResult to have assigned it first.
	/// </summary>
	private int[] percents;

	void Start () {
		stars = new List<GameObject>();
		// Stars spawn at zero scale and slightly forward in z; UpdateStars treats a zero x scale
		// as "not shown yet", so each star pops in only once.
		for (int i = 0; i < 3; i++) {
			GameObject star = Instantiate(starPrefab, new Vector3(0, starY, -0.1f), Quaternion.identity) as GameObject;
			stars.Add(star);
			stars[i].transform.localScale = Vector3.zero;
		}

		// The back button stays hidden until GetResult scales it up after a win.
		MainController.Instance.buttonBack.transform.localScale = Vector3.zero;
	}

	void UpdateColor(float perc) {
		Color toApply;
		// Picks the color of the highest threshold strictly exceeded: with thresholds 50, 70 and
		// 90, a perc of 75 gives colorSl, but a perc of exactly 70 still gives colorBr.
		if (perc > percents[2]) {
			toApply = colorGl;
		} else if (perc > percents[1]) {
			toApply = colorSl;
		} else if (perc > percents[0]) {
			toApply = colorBr;
		} else {
			toApply = colorSimple;
		}

		// A mark stays visible only while perc is below its threshold, so it disappears once the
		// count reaches it.
		marks[0].gameObject.SetActive(perc < percents[0]);
		marks[1].gameObject.SetActive(perc < percents[1]);
		marks[2].gameObject.SetActive(perc < percents[2]);

		c_half.color = toApply;
		c_half2.color = toApply;
		c_full.color = toApply;
		c_half_help.color = toApply;
		start_shadow.color = toApply;
	}

	void UpdateCircle(float perc) {
		// The fill is built from half-circle sprites; the extra half pair is shown only in the
		// band between 35 and 65 percent.
		start_shadow.enabled = perc > 0;
		c_half2.enabled = perc < 65 && perc > 35;
		c_back_half2.enabled = perc < 65 && perc > 35;

		if (perc >= 100) {
			c_full.enabled = true;
		} else if (perc < 100 && perc > 50) {
			
			// Past half, all marks move to a fixed depth, and their x and y stay as they were.
			marks[0].transform.localPosition = new Vector3(marks[0].transform.localPosition.x, marks[0].transform.localPosition.y, -1.212f);
			marks[1].transform.localPosition = new Vector3(marks[1].transform.localPosition.x, marks[1].transform.localPosition.y, -1.212f);
			marks[2].transform.localPosition = new Vector3(marks[2].transform.localPosition.x, marks[2].transform.localPosition.y, -1.212f);

			c_full.enabled = false;
			c_back_half.enabled = false;
			
			c_half.enabled = true;
			c_half_help.enabled = true;
			
			// c_half stays fixed at 0 to cover the first half while c_half_help turns for the
			// second: perc 75 gives -360*25/100 = -90 degrees, and perc 100 would give -180.
			float angle = -360 * (perc - 50) / 100;
			
			c_half.transform.rotation = Quaternion.Euler(0, 0, 0);

			// When tweening, each counting step starts a new 3-second tween toward the latest
			// angle.
			if (withTween) {
				HOTween.To(c_half_help.transform, 3f, "rotation", new Vector3(0, 0, angle));
			} else {
				c_half_help.transform.rotation = Quaternion.Euler(0, 0, angle);
			}

		} else if (perc <= 50 && perc > 0) {
			c_full.enabled = false;
			c_back_half.enabled = true;
			c_half_help.enabled = false;
			
			c_half.enabled = true;
			// c_half turns from 180 degrees at perc 0 toward 0 at perc 50; for example, perc 25
			// gives 180*25/50 = 90.
			float angle = 180 * (50 - perc) / 50;
			if (!withTween) {
				c_half.transform.rotation = Quaternion.Euler(0, 0, angle);
			} else {
				HOTween.To(c_half.transform, 3f, "rotation", new Vector3(0, 0, angle));
			}

		} else {
			// Zero or negative values hide the whole fill.
			c_full.enabled = false;
			c_half.enabled = false;
			c_half_help.enabled = false;
			start_shadow.enabled = false;
		}
	}

	/// <summary>
	/// The running value is rounded and compared for equality, so a star fires on the step whose
	/// rounded value equals a threshold; the zero-scale check stops repeats when several slow steps
	/// round to the same number.
	/// </summary>
	void UpdateStars(float tmpPercent) {
		if (Mathf.RoundToInt(tmpPercent) == percents[0]) {
			if (stars[0].transform.localScale.x == 0) {
				HOTween.To(stars[0].transform, 2f, new TweenParms()
				                            .Prop("localScale", Vector3.one)
				                            .Prop("localPosition", new Vector3(0, starY, 0))
				                            .Ease(EaseType.EaseOutBack));
				SoundManager.Instance.PlaySound(SoundType.Star);
			}
		}
		
		if (Mathf.RoundToInt(tmpPercent) == percents[1]) {
			if (stars[1].transform.localScale.x == 0) {
				// At the second threshold, the first star slides left to make room while the
				// second grows in on the right.
				HOTween.To(stars[0].transform, 2f, new TweenParms()
				           .Prop("localPosition", new Vector3(-spaceBetweenStars, starY, 0))
				           .Ease(EaseType.EaseOutBack));

				HOTween.To(stars[1].transform, 2f, new TweenParms()
				           .Prop("localScale", Vector3.one)
				           .Prop("localPosition", new Vector3(spaceBetweenStars, starY, 0))
				           .Ease(EaseType.EaseOutBack));
				SoundManager.Instance.PlaySound(SoundType.Star);
			}
		}
		
		if (Mathf.RoundToInt(tmpPercent) == percents[2]) {
			if (stars[2].transform.localScale.x == 0) {
				// At the third threshold, the two outer stars spread to twice the spacing and the
				// third grows in at the center.
				HOTween.To(stars[0].transform, 2f, new TweenParms()
				           .Prop("localPosition", new Vector3(-2f * spaceBetweenStars, starY, 0))
				           .Ease(EaseType.EaseOutBack));
				HOTween.To(stars[1].transform, 2f, new TweenParms()
				           .Prop("localPosition", new Vector3(2f * spaceBetweenStars, starY, 0))
				           .Ease(EaseType.EaseOutBack));
				
				HOTween.To(stars[2].transform, 2f, new TweenParms()
				           .Prop("localScale", Vector3.one)
				           .Prop("localPosition", new Vector3(0, starY, 0))
				           .Ease(EaseType.EaseOutBack));
				SoundManager.Instance.PlaySound(SoundType.Star);
			}
		}
	}

	IEnumerator GetResult(int per, int[] percs) {
		SoundManager.Instance.MusicVolumeSmooth(false);
		foreach (SpriteRenderer sprite in toPaint) {
			// A darkened copy of the level background color; because the multiply also scales
			// alpha, the added alpha of 1 offsets that.
			sprite.color = MainController.Instance.levelProps.backgroundColor * 0.3f + new Color(0, 0, 0, 1);
		}
		colorSimple = MainController.Instance.levelProps.backgroundColor * 0.35f + new Color(0, 0, 0, 1);

		yield return new WaitForSeconds(0.8f);
		
		HOTween.To(transform, 1.2f, new TweenParms()
		           .Prop("localScale", new Vector3(1, 1, 1) * 0.9f)
		           .Ease(EaseType.EaseOutBack));
		
		percents = percs;
		
		float angle;
		// Each mark is turned clockwise in proportion to its threshold; for example, a threshold
		// of 25 gives -90 degrees.
		angle = -360 * (percents[0] / 100f);
		marks[0].transform.rotation = Quaternion.Euler(0, 0, angle);
		angle = -360 * (percents[1] / 100f);
		marks[1].transform.rotation = Quaternion.Euler(0, 0, angle);
		angle = -360 * (percents[2] / 100f);
		marks[2].transform.rotation = Quaternion.Euler(0, 0, angle);
		yield return new WaitForSeconds(1.2f);
		
		// A positive result starts counting at 2; otherwise it starts at 0, so the loop is skipped
		// for zero or negative results.
		float tmpPercent = per > 0 ? 2 : 0;
		float speed = normalSpeed;
		SoundManager.Instance.PlaySound(SoundType.Percent, 0.4f);
		
		while (tmpPercent < per) {
			
			// Waits 0.4 of the last frame's duration, which gives roughly one step per frame.
			yield return new WaitForSeconds(Time.deltaTime * 0.4f);
			
			// The last step can pass per by up to one step, and the text shows the value truncated
			// to an int.
			tmpPercent += speed;
			
			percentsText.text = (int)tmpPercent + "%";

			UpdateCircle(tmpPercent);
			UpdateColor(tmpPercent);
			UpdateStars(tmpPercent);

			speed = tmpPercent >= percents[0] ? slowSpeed : normalSpeed; 
		}

		SoundManager.Instance.StopSound(SoundType.Percent);

		yield return new WaitForSeconds(0.5f);

		// A win means per is at least the first threshold; this check is inclusive, while
		// UpdateColor uses strict comparisons.
		var buttonsTransform = per >= percents[0] ? wonButtons : loseButtons;
		
		HOTween.To(buttonsTransform, 1f, new TweenParms()
		          .Prop("localPosition", new Vector3(0, -3.7f, 0))
		          .Ease(EaseType.EaseOutExpo));

		SoundManager.Instance.PlaySound(per >= percents[0] ? SoundType.Win : SoundType.Lose);

		if (per >= percents[0]) {
			HOTween.To(MainController.Instance.buttonBack.transform, 1f, new TweenParms()
		           	.Prop("localScale", Vector3.one * 0.65f)
		           	.Ease(EaseType.EaseOutExpo));
		}

		AnalManager.Instance.LogEvent(EventCategory.Game, per >= percents[0] ? EventAction.LevelPassed : EventAction.LevelLose, MainController.Instance.levelProps.levelName);
	}

	/// <summary>
	/// Each call starts its own coroutine, and nothing stops earlier ones still running.
	/// </summary>
	public void UpdateResult(int percent, int[] percs) {
		StartCoroutine(GetResult(percent, percs));
	}
}
