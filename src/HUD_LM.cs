/*
 * Shows the level-mode HUD through the static main instance that Game_LM calls: the win and loose
 * panels, the Next Level and jump buttons, the task banner and the world-space flip popups. Start
 * plays the controls and task banner animations, and each show/hide method plays an appear or
 * disappear clip on its animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_LM : MonoBehaviour {

	public static HUD_LM main;
	public Animator taskAnimator;
	public Animator statsTableAnimator;
	public Animator winScreenAnimator;
	public Animator looseScreenAnimator;

	public Animator controllsAnimator;
	public GameObject jumpButton;

	public Text taskText;
	public Text taskRewardText;
	public Text coinsText;

	public GameObject winGroup;
	public GameObject looseGroup;
	public GameObject nextLevelButton;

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
		ShowTask();
	}

	public void SetCoins(int value) {
		// Picks the suffix by language name: exactly "english" gets " coins", and any other
		// language gets the Russian word.
		coinsText.text = value + (LanguagesManager.main.currentLanguage.languageName == "english" ? " coins" : " МОНЕТ");
	}

	public void ShowTask() {
		taskAnimator.Play("bannerTop");
	}

	public void ShowWinScreen(bool show) {
		if(show) {
			// The win and loose panels reuse the stats table's clip names, so their animators need
			// states with those names.
			winScreenAnimator.Play("statsTableAppear");
		} else {
			winScreenAnimator.Play("statsTableDisappear");
		}
	}

	public void ShowLooseScreen(bool show) {
		if(show) {
			looseScreenAnimator.Play("statsTableAppear");
		} else {
			looseScreenAnimator.Play("statsTableDisappear");
		}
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
		// As the first sibling it draws under the rest of the HUD; it is removed after 1.33 s.
		textT.SetSiblingIndex(0);
		Destroy(textT.gameObject, 1.33f);
	}
}
