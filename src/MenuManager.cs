/*
 * Drives the main menu. On Start it loads saved coins and sandbox unlocks from PlayerPrefs and
 * resets the stored stickman position. It also creates the Translator, AdvertismentManager and
 * Challenger objects once and keeps them across scene loads. UI buttons call its public methods to
 * play menu animations, enable level buttons, buy or enter sandbox levels, change language and
 * load story levels. Coins and unlocks are written back to PlayerPrefs whenever a purchase
 * succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class MenuManager : MonoBehaviour
{
    public Text coinsText;

    public Animator mainMenuAnimator;

    public int coins;

    [System.Serializable]
    public class Level
    {
        public int cost;
        public bool opened;
    }

    /// <summary>
    /// Index i ties together the PlayerPrefs key "level"+i, the button levelButtons[i] and the
    /// scene "SandboxLevel"+i.
    /// </summary>
    public Level[] levels;

    public GameObject[] levelButtons;

    public Transform _translator;
    public Transform _challenger;
    public Transform _admanager;


    public Color openedLevelButtonColor;
    public Color closedLevelButtonColor;

    private AudioSource audioSource;
    public AudioClip buySound;

    public GameObject[] levelButtonsLM;

    //Notification
    public GameObject notification;

    //Start

    void Start()
    {
        LoadStats();

        // These objects survive scene loads, so returning to the menu would duplicate them. Each
        // clone is renamed to the exact string Find looks for, so it matches on later visits.
        if (GameObject.Find("Translator") == null)
        {
            var t = Instantiate(_translator, Vector3.zero, Quaternion.identity);
            t.name = "Translator";
            DontDestroyOnLoad(t.gameObject);
        }
        if (GameObject.Find("AdvertismentManager") == null)
        {
            var a = Instantiate(_admanager, Vector3.zero, Quaternion.identity);
            a.name = "AdvertismentManager";
            DontDestroyOnLoad(a.gameObject);
        }
        if (GameObject.Find("Challenger") == null)
        {
            var c = Instantiate(_challenger, Vector3.zero, Quaternion.identity);
            c.name = "Challenger";
            DontDestroyOnLoad(c.gameObject);
        }
    }

    IEnumerator action(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }

    public void NotificationOK()
    {
        notification.SetActive(false);
    }

    void LoadStats()
    {
        // Forcing position 0 here means PositionManager starts the next scene at its first
        // stickman position.
        PlayerPrefs.SetInt("positionID", 0);
        coins = PlayerPrefs.GetInt("coins");
        audioSource = GetComponent<AudioSource>();
        for(int i=0; i<levels.Length; i++)
        {
            levels[i].opened = PlayerPrefs.GetInt("level" + i, 0) == 1 ? true:false;
        }
        // The first sandbox level is always unlocked in memory, even though nothing is saved for
        // it.
        levels[0].opened = true;
        SetCoins(coins);
    }

    public void ShowLevelMenu()
    {
       
        levelButtonsLM[0].GetComponent<Button>().interactable = true;
        // The loop runs up to and including maxOpenedLevel. With a stored value of 2, buttons 0, 1
        // and 2 become interactable. Indexes past the array's end are skipped.
        for(int i = 1; i<(PlayerPrefs.GetInt("maxOpenedLevel", 0) + 1); i++)
        {
            if (i < levelButtonsLM.Length)
            {
                levelButtonsLM[i].GetComponent<Button>().interactable = true;
            }
        }
        mainMenuAnimator.Play("menuShowLevels");
    }
    public void BackFromLevelMenu()
    {
        mainMenuAnimator.Play("hideShowLevels");
    }
    public void ShowSandboxMenu()
    {
        mainMenuAnimator.Play("showSandbox");
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Child 1 of each button is shown only while its level is locked.
            levelButtons[i].transform.GetChild(1).gameObject.SetActive(!levels[i].opened);
        }
    }
    public void BackSandboxMenu()
    {
        mainMenuAnimator.Play("hideSandbox");
    }

    public void SetCoins(int value)
    {
        coinsText.text = SetUpCoinsText(value) + " $";
    }

    public void UISetLanguage(string languageName)
    {
        GameObject.Find("Translator").GetComponent<LanguagesManager>().SetLanguage(languageName);
    }

	public void BuySandboxLevel(int levelID)
    {
		// A locked level is bought only if the coins cover its cost; otherwise nothing happens. An
		// unlocked level loads its scene instead, so a single button both buys and enters.
		if(!levels[levelID].opened)
		{
			if(coins >= levels[levelID].cost)
			{
                audioSource.PlayOneShot(buySound);
                coins -= levels[levelID].cost;
                levels[levelID].opened = true;
                levelButtons[levelID].transform.GetChild(1).gameObject.SetActive(false);
                SetCoins(coins);

                PlayerPrefs.SetInt("coins", coins);
                PlayerPrefs.SetInt("level" + levelID, 1);

                // Coins and the unlock are saved together, so a restart keeps both.
                PlayerPrefs.Save();
			}
		}
		else
            {
                SceneManager.LoadScene("SandboxLevel" + levelID);
            }
    }

    public void OpenURL()
    {
        MarketURIOpen.OpenURI("market://details?id=com.example.towerdefensebot");
    }

	/// <summary>
	/// Groups digits in threes from the right with dots. For 1234567, a dot is prefixed at i=3 and
	/// i=0, giving "1.234.567".
	/// </summary>
	public string SetUpCoinsText(int value)
    {
        string v = value.ToString();
        string coins = String.Empty;
        for(int i = (v.Length - 1); i >= 0; i--)
        {
            if (i != (v.Length - 1) && (v.Length - 1 - i) % 3 == 0)
            {
                coins = "." + coins;
            }
            coins = v[i] + coins;
        }
        return coins;
    
    }
    public void GoToLevel(int levelID)
    {
        // The chosen level is saved before loading, so the new scene can read it from PlayerPrefs.
        PlayerPrefs.SetInt("levelID", levelID);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Level" + levelID);
    }
}
