// The start: does the part of the host that Unity would play. It builds the game's scenes in code
// from its scripts, loads scene 0, then takes typed commands on standard input (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main first builds four prefabs: translator, ads, challenger and message text. Their scripts get
/// no Awake until copied into a scene, and their transforms are kept in static fields that the
/// scene builders hand to MenuManager and HUD. It then registers one builder closure per scene: the
/// menu, seven level-mode levels and five sandbox levels. After that it turns each input line into
/// at most three words for Run. Run either advances time, prints the scene with Show, fakes physics
/// contacts and joint breaks, or sends a message to a named object as the UI would. The sceneLoaded
/// handler sets loaded, and EndFrame clears it after giving the new scene its first frame.
/// </summary>
static class Host {
	/// <summary>
	/// Level gives Ground this layer and sets airTimeMask to 1 &lt;&lt; 8 = 256, so only touching
	/// Ground stops Game's air-time count.
	/// </summary>
	const int groundLayer = 8;
	// The figure's parts in the order that the rules read: legs at 6 to 8, the jump bone last.
	static readonly string[] partNames = {"root_spine", "spine", "head", "l_arm", "r_arm1", "r_arm2", "l_leg", "r_leg", "foot", "jump_bone"};
	/// <summary>
	/// Set once in Main; every scene built later reuses these same prefabs.
	/// </summary>
	static Transform translator, admanager, challenger, textMessage;
	static bool loaded;

	static void Main() {
		LanguagesManager languages = GameObject.Prefab("Translator", typeof(LanguagesManager)).GetComponent<LanguagesManager>();
		languages.englishFont = new Font { name = "english" };
		languages.russianFont = new Font { name = "russian" };
		translator = languages.transform;
		AdManager ads = GameObject.Prefab("AdvertismentManager", typeof(AdManager)).GetComponent<AdManager>();
		ads.appKey = "host-app-key";
		admanager = ads.transform;
		Challenger tasks = GameObject.Prefab("Challenger", typeof(Challenger)).GetComponent<Challenger>();
		// Indexed by challenge kind. For example, kind 4 adds scores toward 500 for 200 coins, and
		// kind 8 wants one jump scoring 300 for 400 coins.
		tasks.goals = new float[] {0, 3, 2, 2, 500, 2, 2, 2, 300};
		tasks.rewards = new int[] {0, 100, 150, 150, 200, 200, 300, 300, 400};
		challenger = tasks.transform;
		textMessage = GameObject.Prefab("message", typeof(RectTransform), typeof(Text)).transform;

		SceneManager.AddScene("Menu", Menu);
		for(int i = 0; i < 7; i++) {
			// Each closure captures its own copy; capturing i would hand every builder the value
			// left after the loop.
			int n = i;
			SceneManager.AddScene("Level" + n, () => Level(n, false));
		}
		for(int i = 0; i < 5; i++) {
			int n = i;
			SceneManager.AddScene("SandboxLevel" + n, () => Level(n, true));
		}
		// Subscribed before LoadScene(0), so the first load also sets loaded.
		SceneManager.sceneLoaded += (scene, mode) => loaded = true;
		SceneManager.LoadScene(0);
		// Gives the menu its frames before any input is read.
		EndFrame();
		for(string line; (line = Console.ReadLine()) != null; ) {
			// A null separator splits on whitespace, and the limit of 3 keeps the rest of the line
			// in the third word: "Game ShowText a b" gives w[2] = "a b".
			string[] words = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # end no frame.
			if(words.Length > 0 && !words[0].StartsWith("#")) {
				try {
					Run(words);
				} catch(Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
				EndFrame();
			}
		}
	}

	// Ends the frame of a command; a scene that it loads runs its first frame before the next one.
	static void EndFrame() {
		// Pass(0) runs no frames but still destroys what is due and loads a pending scene, which
		// is what fires sceneLoaded.
		Time.Pass(0);
		if(loaded) {
			loaded = false;
			// One deltaTime is exactly one frame, so the new scripts get Start and Update.
			Time.Pass(Time.deltaTime);
		}
	}

	static void Run(string[] w) {
		if(w[0] == "wait") {
			// Rounded to whole frames: "wait 1" runs 1 / 0.02 = 50 frames.
			Time.Pass(float.Parse(w[1], CultureInfo.InvariantCulture));
		} else if(w[0] == "show") {
			Show();
		} else if(w.Length < 2) {
			Console.WriteLine("unknown command: " + w[0]);
		} else if(w[0] == "hit") {
			Hit(Find(w[1]), Find(w[2]));
		} else if(w[0] == "break") {
			GameObject part = Find(w[1]);
			Joint2D joint = part.GetComponent<Joint2D>();
			// The joint is off before the handler runs, so the handler already sees it broken.
			joint.enabled = false;
			part.SendMessage("OnJointBreak2D", joint);
		} else {
			// As a UI button or an event trigger calls a script.
			Find(w[0]).SendMessage(w[1], w.Length > 2 ? Parse(w[2]) : null);
		}
	}

	static GameObject Find(string name) {
		// Only active objects in the scene are found; prefabs and inactive objects throw here, and
		// the loop prints the message.
		return GameObject.Find(name) ?? throw new Exception("no active object " + name);
	}

	static object Parse(string s) {
		// Int is tried first, so "1" stays an int; Call converts it if the method takes a float.
		if(int.TryParse(s, out int i)) {
			return i;
		}
		if(float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) {
			return f;
		}
		if(bool.TryParse(s, out bool b)) {
			return b;
		}
		return s;
	}

	// The two touch, and keep touching; each side's scripts are told.
	static void Hit(GameObject a, GameObject b) {
		Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
		ca.touching.Add(cb);
		cb.touching.Add(ca);
		// If either side is a trigger, both get trigger messages; otherwise each gets a
		// Collision2D naming the other.
		if(ca.isTrigger || cb.isTrigger) {
			a.SendMessage("OnTriggerEnter2D", cb);
			b.SendMessage("OnTriggerEnter2D", ca);
		} else {
			a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, collider = cb });
			b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, collider = ca });
		}
	}

	static void Show() {
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		// Only active objects, in creation order; an object with none of the listed components
		// prints no line.
		foreach(Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			GameObject g = t.gameObject;
			string s = "";
			if(g.GetComponent<Text>() is Text text) {
				s += " \"" + text.text + "\"";
			}
			if(g.GetComponent<Button>() is Button button) {
				s += button.interactable ? " interactable" : " not interactable";
			}
			if(g.GetComponent<Animator>() is Animator animator) {
				s += " played " + animator.state;
			}
			if(g.GetComponent<Rigidbody2D>() is Rigidbody2D body) {
				s += " rotation " + body.rotation.ToString("0") + " at " + t.position + (body.isKinematic ? " kinematic" : "");
				foreach(Joint2D joint in g.GetComponents<Joint2D>()) {
					s += joint.enabled ? " joint-on" : " joint-off";
				}
			}
			if(s != "") {
				Console.WriteLine("  " + g.name + ":" + s);
			}
		}
	}

	static GameObject Make(string name, Transform parent, params Type[] types) {
		// The constructor adds the object to the scene and wakes its scripts, unless a scene is
		// loading.
		GameObject g = new GameObject(name, types);
		g.transform.SetParent(parent);
		return g;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component {
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	static SpringJoint2D[] Joints(bool enabled, params Rigidbody2D[] parts) {
		return Array.ConvertAll(parts, p => {
			SpringJoint2D joint = (SpringJoint2D)p.gameObject.AddComponent(typeof(SpringJoint2D));
			joint.enabled = enabled;
			return joint;
		});
	}

	static void Menu() {
		MenuManager menu = Make("Menu", null, typeof(MenuManager), typeof(AudioSource)).GetComponent<MenuManager>();
		menu.coinsText = Add<Text>("coins");
		menu.mainMenuAnimator = Add<Animator>("main-menu");
		menu._translator = translator;
		menu._admanager = admanager;
		menu._challenger = challenger;
		// 11025 samples at 44100 Hz make a clip 0.25 s long.
		menu.buySound = AudioClip.Create("buy", 11025, 1, 44100, false);
		menu.notification = new GameObject("notification");
		int[] costs = {0, 500, 1000, 2500, 5000};
		menu.levels = new MenuManager.Level[costs.Length];
		menu.levelButtons = new GameObject[costs.Length];
		for(int i = 0; i < costs.Length; i++) {
			menu.levels[i] = new MenuManager.Level { cost = costs[i] };
			menu.levelButtons[i] = Make("sandbox-level" + i, null, typeof(Button));
			Add<Text>("sandbox-level-name-" + (i + 1), menu.levelButtons[i].transform);
			// Child 1, the lock, shows the price.
			Add<Text>("lock" + i, menu.levelButtons[i].transform).text = costs[i] + " $";
		}
		// All seven level buttons start not interactable.
		menu.levelButtonsLM = new GameObject[7];
		for(int i = 0; i < 7; i++) {
			menu.levelButtonsLM[i] = Make("level" + i, null, typeof(Button));
			menu.levelButtonsLM[i].GetComponent<Button>().interactable = false;
		}
		foreach(string key in new[] {"logo-1", "logo-2", "level-mode", "sandbox-mode", "back-1", "back-2"}) {
			Add<Text>(key);
		}
		Make("menu-stickman", null, typeof(Rigidbody2D), typeof(MenuStickman));
	}

	/// <summary>
	/// Level n of the level mode (Game_LM, HUD_LM, StickPart_LM), or of the sandbox (Game, HUD,
	/// StickPart, PositionManager), whose scripts have the same fields by name.
	/// </summary>
	static void Level(int n, bool sandbox) {
		Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		Make("Ground", null, typeof(Collider2D)).layer = groundLayer;
		Make("Platform", null, typeof(Collider2D)).tag = "platform";
		GameObject figure = Make("Stickman", null, sandbox ? new[] {typeof(PositionManager)} : new Type[0]);
		// The parts become children of Stickman in partNames order, which is the sibling order
		// Game.LoadStats reads.
		Rigidbody2D[] parts = Array.ConvertAll(partNames, name => Make(name, figure.transform, typeof(Rigidbody2D), typeof(Collider2D), sandbox ? typeof(StickPart) : typeof(StickPart_LM)).GetComponent<Rigidbody2D>());
		foreach(Rigidbody2D part in parts) {
			// They stay kinematic until Game's allowJump frees every part but the last, 1.5 s
			// after Start.
			part.isKinematic = true;
			part.gameObject.tag = "stickman";
		}

		// Fields are set by name at run time, so the same lines serve Game and Game_LM.
		dynamic game = Make("Game", null, sandbox ? typeof(Game) : typeof(Game_LM)).GetComponent<MonoBehaviour>();
		game.stickmanRoot = parts[0];
		// Jump on root_spine, group on both legs, stretch on l_arm and r_arm1.
		game.jumpJoints = Joints(false, parts[0]);
		game.groupJoints = Joints(false, parts[6], parts[7]);
		game.stretchJoints = Joints(false, parts[3], parts[4]);
		game.partNotInteractTags = new[] {"stickman", "platform"};
		game.airTimeMask = (LayerMask)(1 << groundLayer);
		game.jumpStats = new JumpStats();

		GameObject hudObject = Make("HUD", null, sandbox ? typeof(HUD) : typeof(HUD_LM));
		Transform h = hudObject.transform;
		dynamic hud = hudObject.GetComponent<MonoBehaviour>();
		hud.taskAnimator = Add<Animator>("task-banner", h);
		hud.controllsAnimator = Add<Animator>("controlls", h);
		GameObject jumpButton = Make("jump-button", h, typeof(Button));
		Add<Text>("start-jump", jumpButton.transform);
		hud.jumpButton = jumpButton;
		hud.taskText = Add<Text>("task", h);
		hud.taskRewardText = Add<Text>("reward", h);
		hud.coinsText = Add<Text>("coins", h);
		Animator table = Add<Animator>("stats-table", h);
		hud.statsTableAnimator = table;
		hud.backflipsCounter = Add<Text>("backflips", table.transform);
		hud.frontflipsCounter = Add<Text>("frontflips", table.transform);
		hud.airTimeCounter = Add<Text>("air-time", table.transform);
		hud.scoreCounter = Add<Text>("score", table.transform);
		hud.textMessagePrefab = textMessage;

		if(sandbox) {
			game.buySound = AudioClip.Create("buy", 11025, 1, 44100, false);
			// The horizontal bars hang the figure by its right hand.
			game.grabJoints = n == 4 ? Joints(true, parts[5], parts[5]) : new SpringJoint2D[0];
			foreach(string key in new[] {"change-position", "end-jump", "grab"}) {
				Add<Text>(key, h);
			}
			PositionManager positions = figure.GetComponent<PositionManager>();
			positions.jumpBone = parts[parts.Length - 1].transform;
			positions.positions = new PositionManager.StickmanPosition[3];
			for(int i = 0; i < 3; i++) {
				// Three poses, with x at 0, 4 and 8.
				positions.positions[i] = new PositionManager.StickmanPosition { stickPos = new Vector3(4 * i, 0, 0), jumpBonePos = new Vector3(0, -1, 0) };
			}
			// Sandbox scenes stop here; only level mode gets the win and lose screens and the
			// level task.
			return;
		}
		Animator win = Add<Animator>("win-screen", h), loose = Add<Animator>("loose-screen", h);
		hud.winScreenAnimator = win;
		hud.winGroup = win.gameObject;
		hud.looseScreenAnimator = loose;
		hud.looseGroup = loose.gameObject;
		GameObject next = Make("win-screen-nextlevel", win.transform, typeof(Button), typeof(Text));
		// Inactive from the start, so a command naming it fails until something activates it.
		next.SetActive(false);
		hud.nextLevelButton = next;
		Add<Text>("task-text-level" + n);
		// Levels 0 to 2 get a touch plate, and level 1 also a wall; levels 3 to 6 get trigger
		// water.
		if(n < 3) {
			Make("Plate", null, typeof(Collider2D)).tag = "touch_plate";
			if(n == 1) {
				Make("Wall", null, typeof(Collider2D));
			}
		} else {
			GameObject water = Make("Water", null, typeof(Collider2D), typeof(AudioSource), typeof(Water));
			water.GetComponent<Collider2D>().isTrigger = true;
			// 22050 samples at 44100 Hz give a 0.5 s splash.
			water.GetComponent<AudioSource>().clip = AudioClip.Create("splash", 22050, 1, 44100, false);
		}
	}
}
