using UnityEngine;

/// <summary>
/// The sandbox's current challenge: its kind 1 to 8 (the number in the challenge-constructor texts),
/// goal, progress and reward in coins. Kept across scenes and reached through the static main.
/// </summary>
public class Challenger : MonoBehaviour {

	public static Challenger main;
	// Indexed by kind, so slot 0 is unused.
	public float[] goals;
	public int[] rewards;

	public int kind;
	public float goal;
	public float progress;
	public int reward;

	void Awake() {
		main = this;
		NewChallenge();
	}

	void NewChallenge() {
		kind = Random.Range(1, 9);
		goal = goals[kind];
		reward = rewards[kind];
		progress = 0;
	}

	public void ShowTask() {
		string text = LanguagesManager.main.GetValueByKey("challenge-constructor-" + kind);
		HUD.main.ShowTask(string.Format(text, System.Math.Round(progress, 1), goal), LanguagesManager.main.SetUpCoinsText(reward) + " $");
	}

	/// <summary>
	/// Kinds 1 to 4 add up the jump's air time, backflips, frontflips or score; kinds 5 to 8 keep
	/// the best single jump's. A challenge reached pays its reward and gives way to a new one.
	/// </summary>
	public void AddJump(JumpStats stats) {
		float[] values = {stats.airTime, stats.backflips, stats.frontflips, stats.score};
		float value = values[(kind - 1) % 4];
		if(kind <= 4) {
			progress += value;
		} else if(value > progress) {
			progress = value;
		}
		// Compared as shown, to a tenth, so that summed air times reach their goal.
		if(System.Math.Round(progress, 1) >= goal) {
			Game.main.coins += reward;
			HUD.main.AnimateRewardText();
			NewChallenge();
		}
		ShowTask();
	}
}
