/*
 * Drives a screen-space HUD through its static main instance. Animators show or hide the controls,
 * the task banner and the stats table, text fields take values from callers, and
 * ShowTextInWorldPos spawns short-lived popups above world points.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {

	public static HUD main;
	public Animator taskAnimator;
	public Animator statsTableAnimator;

	public Animator controllsAnimator;
	public GameObject jumpButton;

	public Text taskText;
	public Text taskRewardText;
	public Text coinsText;
	public Text backflipsCounter;
	public Text frontflipsCounter;
	public Text airTimeCounter;
	public Text scoreCounter;

	public Transform textMessagePrefab;

	void Awake() {
		main = this;
	}

	void Start() {
		ShowControlls(true);
	}

	public void SetCoins(int value) {
		// Uses digits grouped by LanguagesManager plus a dollar sign, so 1234 shows as "1.234 $".
		coinsText.text = LanguagesManager.main.SetUpCoinsText(value) + " $";
	}

	public void ShowTask(string text, string reward) {
		taskText.text = text;
		taskRewardText.text = reward;
		taskAnimator.Play("bannerTop");
	}

	public void SetStatsTableValues(string backflips, string frontflips, string airtime, string score) {
		backflipsCounter.text = backflips;
		frontflipsCounter.text = frontflips;
		airTimeCounter.text = airtime;
		scoreCounter.text = score;
	}

	public void ShowStatsTable(bool show) {
		if(show) {
			statsTableAnimator.Play("statsTableAppear");
		} else {
			statsTableAnimator.Play("statsTableDisappear");
		}
	}

	public void AnimateRewardText() {
		Game.main.PlaySound(ref Game.main.buySound, 1, 1.2f);
		taskAnimator.Play("completeChallengeText");
	}

	public void ShowControlls(bool show) {
		if(show) {
			controllsAnimator.Play("controllsShow");
		} else {
			controllsAnimator.Play("controllsHide");
		}
	}

	public void ShowTextInWorldPos(Vector3 position, string text) {
		Transform textT = Instantiate(textMessagePrefab, Vector3.zero, Quaternion.identity);
		textT.GetComponent<Text>().text = text;
		textT.SetParent(transform);
		// Converts the world point to screen pixels through Camera.main and puts the popup there.
		textT.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(position);
		// As the first sibling it draws behind the other HUD children; it is destroyed after 1.33
		// s.
		textT.SetSiblingIndex(0);
		Destroy(textT.gameObject, 1.33f);
	}
}
