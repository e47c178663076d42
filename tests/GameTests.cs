/*
 * Runs the built host program as a child process through dotnet, types a script of commands into
 * its standard input and checks what it prints and what it saves. Play points PLAYERPREFS at this
 * test's temp file, so a test can preload settings by writing that file first and read the final
 * ones back with Saved. RANDOM_SEED fixes the random choices, so each run of a script gives the
 * same output. Count searches either one part of the output or all parts at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test plays typed sessions through the start command's program, as a player would, and reads
/// what it prints and what it saves.
/// </summary>
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own empty temp file; an
	/// empty file loads as no saved settings.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	// What the program printed, cut at each "show": part k holds show k and what followed it.
	string[] Play(string commands, int seed = 1) {
		// Both streams are redirected, so the test alone writes the script and reads the output.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["PLAYERPREFS"] = prefs;
		// The seed is 1 unless a test passes another; the challenge test depends on which task
		// seeds 1 and 2 pick.
		start.Environment["RANDOM_SEED"] = seed.ToString();
		using Process host = Process.Start(start);
		// Only "; " with its space separates commands, and each becomes one input line; the
		// trailing "; " in Jump and Flip lets them be chained straight into the next text.
		host.StandardInput.Write(commands.Replace("; ", "\n"));
		// Closing input marks the end of the script; ReadToEnd then waits until the host's output
		// stream ends.
		host.StandardInput.Close();
		// The split key has a space, so the "scene: Name" lines printed on a scene load stay
		// inside a part. Part 0 is what was printed before the first show.
		return host.StandardOutput.ReadToEnd().Split("\nscene ");
	}

	/// <summary>
	/// Save writes one "key&lt;tab&gt;value" line per setting, so tests look for texts such as
	/// "coins\t117".
	/// </summary>
	string Saved() {
		return File.ReadAllText(prefs);
	}

	/// <summary>
	/// Regex.Escape makes "$", "." and "!" match literally; joining with "\n" lets one call count
	/// over every part.
	/// </summary>
	static int Count(string part, params string[] texts) {
		return Regex.Matches(string.Join("\n", texts), Regex.Escape(part)).Count;
	}

	/// <summary>
	/// Waits 2.5 seconds, then presses jump.
	/// </summary>
	const string Jump = "wait 2.5; Game ActivateJump true; ";

	// A flip in the sandbox, landed, and the next jump's scene.
	static string Flip(int direction) {
		// A direction of 1 turns one way and -1 the other; the sandbox test shows 1 counting as
		// one backflip after 1.2 seconds of turning.
		return Jump + "Game GetRotation " + direction + "; wait 1.2; Game GetRotation 0; hit l_leg Ground; Game Restart; ";
	}

	[Fact]
	public void MenuShowsGroupedCoinsAndSpinsTheFigure() {
		// The 12500 saved coins are expected to show as "12.500 $", grouped with dots.
		File.WriteAllText(prefs, "coins\t12500\n");
		string[] shows = Play("wait 2; show; wait 1.2; show");
		Assert.Contains("coins: \"12.500 $\"", shows[1]);
		Assert.Contains("menu-stickman: rotation 0 ", shows[1]);
		Assert.Contains("menu-stickman: rotation -", shows[2]);
	}

	[Fact]
	public void LevelMenuOpensUpToMaxOpenedLevelAndGoesToALevel() {
		File.WriteAllText(prefs, "maxOpenedLevel\t2\n");
		string[] shows = Play("Menu ShowLevelMenu; show; Menu GoToLevel 3; wait 0.1; show");
		Assert.Contains("level2: interactable", shows[1]);
		Assert.Contains("level3: not interactable", shows[1]);
		Assert.Contains("scene: Level3", shows[1]);
		Assert.Contains("task-text-level3: \"Do 2 backflips!\"", shows[2]);
		Assert.Contains("levelID\t3", Saved());
	}

	[Fact]
	public void SandboxMenuBuysWhatCoinsAllowAndOpensWhatIsOpen() {
		File.WriteAllText(prefs, "coins\t600\n");
		// With 600 coins, buying level 2 fails and level 1 costs 500, leaving 100; the third call
		// only opens level 1, so coins stay at 100 and one buy sound is heard.
		string[] shows = Play("Menu ShowSandboxMenu; show; Menu BuySandboxLevel 2; Menu BuySandboxLevel 1; show; Menu BuySandboxLevel 1");
		Assert.DoesNotContain("lock0:", shows[1]);
		Assert.Contains("lock1:", shows[1]);
		Assert.Equal(1, Count("sound: buy", shows[1]));
		Assert.Contains("coins: \"100 $\"", shows[2]);
		Assert.DoesNotContain("lock1:", shows[2]);
		Assert.Contains("lock2:", shows[2]);
		Assert.Contains("scene: SandboxLevel1", shows[2]);
		Assert.Contains("coins\t100", Saved());
		Assert.Contains("level1\t1", Saved());
	}

	[Fact]
	public void LanguagesSwitchFallBackAndAreKeptAndRefreshed() {
		// The second Play reuses the same prefs file, so it checks that the Russian choice was
		// saved and shown at start.
		string[] shows = Play("Menu UISetLanguage russian; wait 0.1; show; Menu UISetLanguage klingon; show; Menu UISetLanguage russian; Menu GoToLevel 0");
		Assert.Contains("level-mode: \"РЕЖИМ УРОВНЕЙ\"", shows[1]);
		Assert.Contains("level-mode: \"LEVEL MODE\"", shows[2]);
		shows = Play("wait 0.1; show; Menu GoToLevel 0; show");
		Assert.Contains("sandbox-mode: \"СВОБОДНЫЙ РЕЖИМ\"", shows[1]);
		Assert.Contains("task-text-level0: \"Приземлись на красную платформу ногами.", shows[2]);
	}

	[Fact]
	public void StoreLinkSendsTheMarketIntentToTheActivity() {
		string[] shows = Play("Menu OpenURL");
		Assert.Contains("currentActivity.startActivity(android.content.Intent(android.content.Intent.ACTION_VIEW, android.net.Uri.parse(market://details?id=com.example.towerdefensebot)))", shows[0]);
	}

	[Fact]
	public void PlateLevelsWinOnALegAndLoseOnAnotherPart() {
		// As after a win of level 5.
		File.WriteAllText(prefs, "maxOpenedLevel\t6\n");
		// A leg on the plate wins; the head or a wall loses. Each of the three outcomes is
		// expected to show one interstitial ad.
		string[] shows = Play("Menu GoToLevel 0; " + Jump + "wait 0.5; hit l_leg Plate; show; Game NextLevel; " + Jump + "hit head Plate; show; "
			+ "Game Restart; " + Jump + "hit r_leg Wall; show; Game GotoMenu; Menu ShowLevelMenu; show");
		Assert.Contains("win-screen: played statsTableAppear", shows[1]);
		Assert.Contains("win-screen-nextlevel:", shows[1]);
		Assert.Contains("scene: Level1", shows[1]);
		Assert.Contains("loose-screen: played statsTableAppear", shows[2]);
		Assert.Contains("loose-screen: played statsTableAppear", shows[3]);
		// Count spans every part, so the three ads may fall in different parts.
		Assert.Equal(3, Count("ad: interstitial shown", shows));
		Assert.Contains("level5: interactable", shows[4]);
		Assert.Contains("maxOpenedLevel\t6", Saved());
	}

	[Fact]
	public void WaterLevelsWinOnTheirFlipsAndSplash() {
		string[] shows = Play("Menu GoToLevel 3; " + Jump + "hit head Water; hit head Ground; show; "
			+ "Game Restart; " + Jump + "Game GetRotation 1; wait 1.5; Game GetRotation 0; hit root_spine Water; show; "
			+ "Game GotoMenu; Menu GoToLevel 4; " + Jump + "Game GetRotation -1; wait 1.2; hit l_leg Water; show; "
			+ "Game GotoMenu; Menu GoToLevel 5; " + Jump + "Game GetRotation 1; wait 1.5; Game GetRotation 0; wait 0.5; hit head Water; show; "
			+ "Game GotoMenu; Menu GoToLevel 6; " + Jump + "hit l_leg Water; hit root_spine Water; show");
		Assert.Contains("loose-screen: played statsTableAppear", shows[1]);
		Assert.Contains("message: \"2 x BACKFLIP!\"", shows[2]);
		Assert.Contains("win-screen: played statsTableAppear", shows[2]);
		Assert.Contains("win-screen: played statsTableAppear", shows[3]);
		Assert.Contains("win-screen: played statsTableAppear", shows[4]);
		Assert.Contains("win-screen: played statsTableAppear", shows[5]);
		// Level 6 is the last.
		Assert.DoesNotContain("win-screen-nextlevel:", shows[5]);
		Assert.Equal(1, Count("sound: splash", shows[4]));
	}

	[Fact]
	public void EarlyPressShortensTheJumpAndTheButtonGoesWithoutOne() {
		string[] shows = Play("Menu GoToLevel 0; wait 1; Game ActivateJump true; wait 1.6; Game Group true; Game Strech true; show; wait 0.3; show; "
			+ "Game Restart; " + Jump + "wait 0.4; show; Game Restart; wait 4.6; show");
		Assert.Contains("root_spine: rotation 0 at (0, 0, 0) joint-on", shows[1]);
		Assert.Contains("l_leg: rotation 0 at (0, 0, 0) joint-on", shows[1]);
		Assert.Contains("l_arm: rotation 0 at (0, 0, 0) joint-on", shows[1]);
		Assert.Contains("root_spine: rotation 0 at (0, 0, 0) joint-off", shows[2]);
		Assert.Contains("root_spine: rotation 0 at (0, 0, 0) joint-on", shows[3]);
		Assert.Contains("jump-button:", shows[3]);
		Assert.DoesNotContain("jump-button:", shows[4]);
	}

	[Fact]
	public void SandboxJumpEndsOnceOnLandingOrEndAndPaysItsScore() {
		// The EndJump and second landing after the first show must not end that jump again; 117
		// coins is 112 from the first jump plus what the second jump is expected to pay.
		string[] shows = Play("Menu BuySandboxLevel 0; " + Jump + "Game GetRotation 1; wait 1.2; Game GetRotation 0; hit l_leg Ground; show; "
			+ "Game EndJump; hit r_leg Ground; Game Restart; " + Jump + "wait 0.5; Game EndJump; hit l_leg Ground; show");
		Assert.Contains("backflips: \"1\"", shows[1]);
		Assert.Contains("frontflips: \"0\"", shows[1]);
		Assert.Contains("air-time: \"1.2\"", shows[1]);
		Assert.Contains("score: \"112\"", shows[1]);
		Assert.Contains("air-time: \"0.5\"", shows[2]);
		Assert.Contains("coins: \"117 $\"", shows[2]);
		Assert.Equal(2, Count("animator stats-table: statsTableAppear", shows));
		Assert.Contains("coins\t117", Saved());
	}

	[Fact]
	public void BrokenHandJointReleasesTheGrab() {
		File.WriteAllText(prefs, "level4\t1\n");
		string[] shows = Play("Menu BuySandboxLevel 4; show; break r_arm2; show");
		// r_arm2 carries two joint flags, and both must go off when it breaks.
		Assert.Contains("r_arm2: rotation 0 at (0, 0, 0) kinematic joint-on joint-on", shows[1]);
		Assert.Contains("r_arm2: rotation 0 at (0, 0, 0) kinematic joint-off joint-off", shows[2]);
	}

	[Fact]
	public void StartPositionsWrapAndAreKeptUntilTheMenu() {
		File.WriteAllText(prefs, "positionID\t2\n");
		// Starting from saved position 2, four NextPos calls and a restart place the bone at x 4;
		// going back to the menu returns it to x 0.
		string[] shows = Play("Menu BuySandboxLevel 0; show; Stickman NextPos; Stickman NextPos; Stickman NextPos; Stickman NextPos; Game Restart; show; "
			+ "Game GotoMenu; Menu BuySandboxLevel 0; show");
		Assert.Contains("jump_bone: rotation 0 at (0, -1, 0)", shows[1]);
		Assert.Contains("jump_bone: rotation 0 at (4, -1, 0)", shows[2]);
		Assert.Contains("jump_bone: rotation 0 at (0, -1, 0)", shows[3]);
	}

	[Fact]
	public void ChallengesAddUpOverJumpsOrCountTheBestJump() {
		// Seed 1 picks "Do 0/2 backflips!" for 150 coins.
		string[] shows = Play("Menu BuySandboxLevel 0; " + Flip(1) + Flip(1) + "show");
		// Two backflips over two jumps complete the seed 1 task once, which pays with a single buy
		// sound.
		Assert.Equal(1, Count("animator task-banner: completeChallengeText", shows));
		Assert.Equal(1, Count("sound: buy", shows));
		Assert.DoesNotContain("task: \"Do 0/2 backflips!\"", shows[1]);
		Assert.Contains("coins\t374", Saved());
		// Seed 2 picks "Do 0/2 fronflips in one jump!!".
		shows = Play("Menu BuySandboxLevel 0; " + Flip(-1) + Flip(-1) + "show", 2);
		Assert.Contains("task: \"Do 1/2 fronflips in one jump!!\"", shows[1]);
		Assert.Equal(0, Count("completeChallengeText", shows));
	}
}
