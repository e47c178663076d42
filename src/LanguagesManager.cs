/*
 * Holds the English and Russian text tables, saves the chosen language in PlayerPrefs and pushes
 * its strings into the scene. Each key doubles as a GameObject name: UpdateLanguageObjects finds
 * active objects by those names and writes the value into their Text. It reruns on every scene
 * load through the sceneLoaded hook added in Start. GetValueByKey and SetUpCoinsText serve code
 * that builds its own text.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class LanguagesManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; HUD and HUD_LM reach currentLanguage and SetUpCoinsText through it.
	/// </summary>
	public static LanguagesManager main;
	public Font russianFont;
	public Font englishFont;

	[System.Serializable]
	public class Language {
		public string languageName;
		/// <summary>
		/// Unity's serializer does not store Dictionary fields, so each table exists only as built
		/// in Awake.
		/// </summary>
		public Dictionary<string, string> translation;
		public Font font;
	}

	public Language[] languages;
	
	/// <summary>
	/// Chosen by SetLanguage; every lookup and refresh reads its table.
	/// </summary>
	public Language currentLanguage;

	void Awake() {
		main = this;
		// Order matters: index 0 must be English, because the fonts below are set by index and
		// SetLanguage falls back to index 0. A key present in only one table leaves its object's
		// text as it was when switching to the other language, and GetValueByKey returns an empty
		// string for it.
		languages = new Language[]{
			//English
			new Language { 	
				// SetLanguage and HUD_LM.SetCoins match this name exactly, so its spelling is part
				// of the lookup.
				languageName = "english",

				translation = new Dictionary<string, string>() {
					{"challenge-constructor-1", "Spend {0}/{1} seconds in air!"},
					{"challenge-constructor-2", "Do {0}/{1} backflips!"},
					{"challenge-constructor-3", "Do {0}/{1} fronflips!"},
					{"challenge-constructor-4", "Get {0}/{1} scores!"},
					{"challenge-constructor-5", "Spend {0}/{1} seconds in air in one jump!"},
					{"challenge-constructor-6", "Do {0}/{1} backflips in one jump!!"},
					{"challenge-constructor-7", "Do {0}/{1} fronflips in one jump!!"},
					{"challenge-constructor-8", "Get {0}/{1} scores in one jump!!"},
					//first screen text
					{"logo-1", "STICKMAN"},
					{"logo-2", "BACKFLIP"},
					//buttons
					{"level-mode", "LEVEL MODE"},
					{"sandbox-mode", "SANDBOX MODE"},
					{"more-games", "SURVIVAL MODE (WIP)"},
					{"description", "This is early version of the game. We are planing a big update in next few months. There are will be new mechanics for jumps, bunch of levels and a new game mode. We still developing the game and trying to make it as best as we can. If you want to give some ideas for game write them in reviews. "},
					//sandbox text
					{"sandbox-level-name-1", "Amateur"},
					{"sandbox-level-name-2", "Athlet"},
					{"sandbox-level-name-3", "Ladder"},
					{"sandbox-level-name-4", "Cannon"},
					{"back-1", "BACK"},
					{"back-2", "BACK"},
					//levels
					{"task-text-level0", "Land on red plate with your feets. You can not touch the ground."},
					{"task-text-level1", "Land on red plate with your feets. You can not touch the ground and walls."},
					{"task-text-level2", "Touch red plate with your legs!"},
					{"task-text-level3", "Do 2 backflips!"},
					{"task-text-level4", "Do 1 frontflip!"},
					{"task-text-level5", "Do 3 backflips!"}, 
					{"task-text-level6", "Jump in the pool!"}, 
					{"win-screen-restart", "Restart"}, 
					{"win-screen-nextlevel", "Next Level"}, 
					{"win-screen-menu", "Menu"}, 
					{"loose-screen-menu", "Menu"}, 
					{"loose-screen-restart", "Restart"}, 
					{"JumpCompleted", "Level completed!"}, 
					{"JumpFailed", "Level failed!"}, 
					{"TotalBackflips", "Total Backflips"}, 
					{"TotalFrontflips", "Total Frontflips"}, 
					{"AirTime", "AirTime"}, 
					{"Score", "Score"},
					{"s-menu", "Menu"}, 
					{"s-restart", "Restart"}, 
					{"s-challenge-0", "Do {0}/{1} backflip!"}, 
					{"s-challenge-1", "Do {0}/{1} frontflip!"}, 
					{"s-challenge-2", "Be {0}/{1} seconds in air!"}, 
					{"s-challenge-3", "Do {0}/{1} backflips in one jump!"},  
					{"s-challenge-4", "Get {0}/{1} scores in one jump!"}, 
					{"s-challenge-5", "Do {0}/{1} backflips in one jump!"}, 
					{"s-challenge-6", "Get {0}/{1} scores!"},
					{"jump-instruction", "Hold to jump when stickman starts to move!"}, 
					{"start-jump", "Jump"},
					{"change-position", "Change Position"},
					{"end-jump", "End"}, 
					{"grab", "Ungrab"},
					{"Unlock", "Unlock"},
					{"sandbox-level-name-5", "Horizontal bars"}
				}
			},

			//russian
			new Language { 	
				languageName = "russian",
				translation = new Dictionary<string, string>() {
					{"challenge-constructor-1", "Пробудь в воздухе {0}/{1} секунд!"},
					{"challenge-constructor-2", "Сделай {0}/{1} задних сальто!"},
					{"challenge-constructor-3", "Сделай {0}/{1} передних сальто!"},
					{"challenge-constructor-4", "Заработай {0}/{1} очков!"},
					{"challenge-constructor-5", "Пробудь в воздухе {0}/{1} секунд за один прыжок!"},
					{"challenge-constructor-6", "Сделай {0}/{1} задних сальто за один прыжок!"},
					{"challenge-constructor-7", "Сделай {0}/{1} передних сальто за один прыжок!"},
					{"challenge-constructor-8", "Заработай {0}/{1} очков за один прыжок!"},
					//first screen text
					{"logo-1", "STICKMAN"},
					{"logo-2", "BACKFLIP"},
					//buttons
					{"level-mode", "РЕЖИМ УРОВНЕЙ"},
					{"sandbox-mode", "СВОБОДНЫЙ РЕЖИМ"},
					{"more-games", "ВЫЖИВАНИЕ (в_разработке)"},
					{"description", "Это ранняя версия игры. Мы уже готовим большое обновление (будет готово в течение пары месяцев) Мы добавим новые механики прыжков, кучу интересных уровней и новый игровой режим! Мы продолжаем разрабатывать и улучшать игру. Если хотите предложить идеи для игры пишите их в отзыве Google Play"},
					//sandbox text
					{"sandbox-level-name-1", "Любитель"},
					{"sandbox-level-name-2", "Спортсмен"},
					{"sandbox-level-name-3", "Лестница"},
					{"sandbox-level-name-4", "Пушка"},
					{"back-1", "Назад"},
					{"back-2", "Назад"},
					//levels
					{"task-text-level0", "Приземлись на красную платформу ногами. Ты не можешь касаться пола."},
					{"task-text-level1", "Приземлись на красную платформу ногами. Ты не можешь касаться пола и стен."},
					{"task-text-level2", "Каснись красной плиты ногами."},
					{"task-text-level3", "Сделай 2 задних сальто."},
					{"task-text-level4", "Сделай 1 переднее сальто."},
					{"task-text-level5", "Сделай 3 задних сальто."}, 
					{"task-text-level6", "Прыгнте и попадите в бассейн!"}, 
					{"win-screen-restart", "Заново"}, 
					{"win-screen-nextlevel", "След. уровень"}, 
					{"win-screen-menu", "Меню"}, 
					{"loose-screen-menu", "Меню"}, 
					{"loose-screen-restart", "Заново"}, 
					{"JumpCompleted", "Уровень завершён!"}, 
					{"JumpFailed", "Уровень провален!"}, 
					{"TotalBackflips", "Задних сальто"}, 
					{"TotalFrontflips", "Передних сальто"}, 
					{"AirTime", "Время в воздухе"}, 
					{"Score", "Очки"},
					{"s-menu", "Меню"}, 
					{"s-restart", "Заново"}, 
					{"s-challenge-0", "Сделай {0}/{1} заднее сальто!"}, 
					{"s-challenge-1", "Сделай {0}/{1} переднее сальто!"}, 
					{"s-challenge-2", "Пробудь в воздухе {0}/{1} секунд!"}, 
					{"s-challenge-3", "Сделай {0}/{1} задних сальто за один прыжок!"},  
					{"s-challenge-4", "Заработай {0}/{1} очков за один прыжок!"}, 
					{"s-challenge-5", "Сделай {0}/{1} задних сальто за один прыжок!"}, 
					{"s-challenge-6", "Заработай {0}/{1} очков!"},
					{"jump-instruction", "Держи, когда стикман начнёт двигаться, чтобы прыгать!"}, 
					{"start-jump", "Прыжок"},
					{"change-position", "Поменять позицию"},
					{"end-jump", "Конец"},
					{"grab", "Отпус-тить"},
					{"Unlock", "Открыть"},
					{"sandbox-level-name-5", "Турники"}
				}
			}
		};

		// Fonts are stored per language, but nothing in this class applies them to Text
		// components.
		languages[0].font = englishFont;
		languages[1].font = russianFont;
	}
 
	void Start() {
		// Refreshes texts on every later scene load; SetLanguage on the next line handles the
		// scene already open.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += UpdateLanguageOnSceneLoaded;
		// Restores the saved language; a name matching no table falls back to English.
		SetLanguage(PlayerPrefs.GetString("language"));
	}

	/// <summary>
	/// The signature is fixed by SceneManager.sceneLoaded; the scene and mode are not used.
	/// </summary>
	void UpdateLanguageOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode){
        UpdateLanguageObjects();
    }

	public void SetLanguage(string name) {
		// Saves the requested name before checking it, so an unknown name is stored as given while
		// English is used.
		PlayerPrefs.SetString("language", name);
		for(int i = 0; i < languages.Length; i++) {
			if(languages[i].languageName == name) {
				currentLanguage = languages[i];
				UpdateLanguageObjects();
				return;
			}
		}
		currentLanguage = languages[0];
		UpdateLanguageObjects();
	}

	public string SetUpCoinsText(int value) {
		// Groups digits in threes from the right with dots. Example: 1234567 becomes "1.234.567".
		// A negative value is grouped with its sign, for example -123 becomes "-.123".
		string digits = value.ToString(), grouped = string.Empty;
		// Walks the digits right to left and adds a dot in front each time a multiple of three
		// digits is already placed: 1234 builds "234", then ".234", then "1.234".
		for(int i = digits.Length-1; i >= 0; i--) {
			if(i != digits.Length-1 && ((digits.Length-1) - i) % 3 == 0) {
				grouped = "." + grouped;
			}
			grouped = digits[i] + grouped;
		}

		return grouped;
	}

	public string GetValueByKey(string key) {
		// Scans the table in order; a missing key gives an empty string rather than an error.
		foreach(KeyValuePair<string, string> item in currentLanguage.translation) {
			if(item.Key == key) {
				return item.Value;
			}
		}
		return string.Empty;
	}

	public void UpdateLanguageObjects() {
		GameObject go = null;
		foreach(KeyValuePair<string, string> item in currentLanguage.translation) {
			// GameObject.Find sees only active objects, so inactive panels keep their old text
			// until a later refresh finds them; each object that is found needs a Text component.
			go = GameObject.Find(item.Key);
			if(go) {
				go.GetComponent<Text>().text = item.Value;
			}
		}
	}
}
