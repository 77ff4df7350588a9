/*
 * Central game controller, reached through the static Instance set in Start. It sizes the camera,
 * keeps a level-progress buffer and a settings buffer as raw byte files under the persistent data
 * path, and plays or toggles music. Update handles Escape according to iState and, while the
 * splash runs, steps a fade sequence that builds the game system, opens the main menu and finally
 * starts ads. Start loads level data, then settings, then starts music, because PlayMsx reads the
 * sound flag that the settings supply.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.Advertisements;


public class CGame : MonoBehaviour
{
	public Camera cam;

	public const int STATE_MAIN_MENU = 0;
	const int STATE_IN_GAME = 2;

	int iState;

	public GameObject pRate;

	public AudioClip mainClip;

	bool isAdsFree;

	bool isBuyPressed;

	/// <summary>
	/// Settings file layout: one byte per flag at these indices (sound 0, rated 1, no-ads 7), where
	/// 1 means on and any other value means off.
	/// </summary>
	static int SETTINGS_DATA_SIZE = 10;
	static int SETTINGS_RATE = 1;
	static int SETTINGS_SCORE = 2;
	static int SETTINGS_SOUND_SWITCH = 0;
	static int SETTINGS_NOADS = 7;


	public bool setCam = false;
 
	string settingsName = "/ta_mp3s.dat";
	string levelName = "/ta_mp3l.dat";

	public GameObject pMainMenu;

	public GameObject pInGame;

	public GameObject pSplash;

	public GameObject pGameSystem;

	public GameObject pFader;

	float fFaderTime;

	bool isRating = false;

	bool isNoAds = false;

	int iHScore;

	/// <summary>
	/// Level buffer: bytes 0–1 hold the current level ID with the low byte first, bytes 2–3 are
	/// zero, and byte levelID+3 holds the stars of that level, where 0xff means unplayed.
	/// </summary>
	byte[] pLevelData;

	byte[] levelData;

	byte[] settingsData;

	public bool isAmazon = false;

	public static CGame Instance { get; set; }

	int LEVEL_DATA_SIZE = 300;

	public int MAX_LEVELS = 100;
	public int MAX_LEVELS_ANDROID = 200;
	public int MAX_LEVELS_IOS = 300;

	float fSplashAlpha = 1.0f;

	bool isSplash = true;

	int iRateCount = 3;

	int iActualLevelID = 1;

	bool isSound = true;



	public string RateDiscription = "If you enjoy playing Montezuma Puzzle, would you mind taking a moment to rate it? Thanks for your support!";



	public string RateTitle = "Rate Montezuma Puzzle";



	public string RateIOSUrl = "https://itunes.apple.com/us/app/montezuma-puzzle-4/id879039905?l=pl&ls=1&mt=8";



	public string RateAndroidUrl = "https://play.google.com/store/apps/details?id=com.elriren.bbd";



	public string RateAmazonUrl = "http://www.amazon.com/gp/mas/dl/android?p=com.elriren.pipiepuzzle";



	public bool GetSoundActive()
	{
		return isSound;
	}

	public void SetState(int state)
	{
		iState = state;
	}

	public int GetHScore()
	{
		return iHScore;
	}

	public bool GetAdsFreeFlag()
	{
		return isAdsFree;
	}

	/// <summary>
	/// Counts only stored values 1 to 3, so 0 and the 0xff unplayed marker add nothing; levels
	/// holding 3, 0xff and 2 give 5.
	/// </summary>
	public void SetHScore()
	{
		iHScore = 0;
		for (int i = 1; i <= MAX_LEVELS; i++)
		{
			if ((pLevelData[i + 3] > 0) && (pLevelData[i + 3] <= 3))
				iHScore += pLevelData[i + 3];
		}

		SaveSettings();
	}

	/// <summary>
	/// Both panels are activated here, and the board is set to the saved current level before the
	/// state goes back to main menu.
	/// </summary>
	void InitGameSystem()
	{

		pInGame.SetActive(true);
		pMainMenu.SetActive(true);
		pMainMenu.GetComponent<CMenu>().StartAnim();
		GameObject pMenu = GameObject.FindGameObjectWithTag("MainMenu");
		pMenu.GetComponent<CMenu>().SetMsxButton();
		pMenu.GetComponent<CMenu>().InitLevelsIcon(MAX_LEVELS);


		GameObject pBoard = GameObject.FindGameObjectWithTag("Board");
		pBoard.GetComponent<CBoard>().SetLevel(iActualLevelID);
		SetState(STATE_MAIN_MENU);
	}


    /// <summary>
    /// Turning no-ads on also hides the banner; the flag is saved either way.
    /// </summary>
    public void SetNoAdsFlag(bool flag)
    {
        isNoAds = flag;
        if(isNoAds)
        {
            gameObject.GetComponent<CAds>().HideBanner();
        }
        SaveSettings();
    }

	public bool GetNoAdsFlag()
	{
		return isNoAds;
	}

	void Start()
    {
		Instance = this;
		// MAX_LEVELS takes the Android count before the buffer is sized, so LEVEL_DATA_SIZE
		// becomes that count plus 4 header bytes (204 for 200 levels).
		MAX_LEVELS = MAX_LEVELS_ANDROID;
		isBuyPressed = false;
        Application.targetFrameRate = 60;
        SetCamera();

        
        

		LEVEL_DATA_SIZE = MAX_LEVELS + 4;
		
		pLevelData = new byte[LEVEL_DATA_SIZE];

		// The header starts at zero and every star byte at 0xff, so levels missing from a shorter
		// saved file read as unplayed.
		for (int i = 0; i < 4; i++)
			pLevelData[i] = 0;

		for (int i = 4; i < LEVEL_DATA_SIZE; i++)
			pLevelData[i] = 0xff;

		iActualLevelID = 1;
		LoadLevelData();
		LoadSettings();



		PlayMsx();

		if (!isNoAds)
			gameObject.GetComponent<CAds>().InitAds();

    }

	void OnApplicationPause(bool pauseStatus)   // Called when Unity is paused or resumed
	{
		if (!pauseStatus)
		{
		}
	}

	/// <summary>
	/// Narrower screens get a larger orthographic size: 1080x1920 has a ratio of 0.5625, below
	/// 0.58, so it gets 11.36 and keeps y, while 1536x2048 has 0.75 and gets 10.24 with y at 1.1.
	/// The splash follows the camera's y with x and z zeroed.
	/// </summary>
	void SetCamera()
    {
        float CamSize = 9.6f;

        float fHeight = Screen.height;
        float fWidth = Screen.width;

        float fAspect = fWidth / fHeight;

        Vector3 pos = cam.transform.localPosition;
        if (fAspect < 0.47f)
            CamSize = 14.1f;
        else if (fAspect < 0.58f)
            CamSize = 11.36f;
        else if (fAspect < 0.68f)
        {
            CamSize = 10.9f;
            pos.y = 0.4f;
        }
        else
        {
            CamSize = 10.24f;
            pos.y = 1.1f;
        }

        cam.orthographic = true;
        cam.orthographicSize = CamSize;
        cam.transform.localPosition = pos;

        pos.x = 0;
        pos.z = 0;
        pSplash.transform.localPosition = pos;
    }

	public void PlayMsx()
	{
		if (isSound)
		{
			GetComponent<AudioSource>().clip = mainClip;
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Toggles music: when on, it pauses the clip and clears the flag; when off, it sets the flag
	/// and plays the clip. Either way the new flag is saved.
	/// </summary>
	public void StopMsx()
	{
		if (isSound)
		{
			GetComponent<AudioSource>().clip = mainClip;
			GetComponent<AudioSource>().Pause();
			isSound = false;
		}
		else
		{
			isSound = true;
			PlayMsx();
		}
		     
		SaveSettings();
	}

	/// <summary>
	/// State 0 postpones the prompt by resetting the countdown to 3. State 1 marks the game as
	/// rated, saves that, and opens the store page for the configured platform.
	/// </summary>
	public void RateAndroid(int state)
	{
		switch (state)
		{
		    case 0:
				iRateCount = 3;
				break;
			case 1:
				isRating = true;
				SaveSettings();
				if (isAmazon)
				{
					Application.OpenURL(RateAmazonUrl);
				}
				else
				{
					Application.OpenURL(RateAndroidUrl);
				}
				break;
		}
	}

	public void RateIOS(int state)
	{
		switch (state)
		{
		    case 0:
				iRateCount = 10;
				break;
			case 1:
				isRating = true;
				SaveSettings();
				Application.OpenURL(RateIOSUrl);
				break;
		}
	}

	public void ResetRating()
	{
		if (!isRating)
			iRateCount = 3;
		
	}

	/// <summary>
	/// Each call counts down while the game is not rated. Once the count is 0 or less, every
	/// further call shows the rate panel until the count is reset.
	/// </summary>
	public void Rate()
	{
		Debug.Log("Rate");
		if (!isRating)
		{
			Debug.Log("iRateCount = " + iRateCount);
			iRateCount--;
			if (iRateCount <= 0)
			{
				pRate.SetActive(true);
				pRate.GetComponent<CRate>().Show();
			}
		}
	}

	int iSplashState=0;

	/// <summary>
	/// Fade sequence run by iSplashState. State 0 fades the fader from opaque to clear at one alpha
	/// unit per second. State 1 waits until fFaderTime, summed since the splash began, reaches 2.
	/// State 2 fades back to opaque, then builds the game system and hides the splash. State 3
	/// fades out again, disables the fader, ends the splash and starts ads.
	/// </summary>
	void Splash()
    {
        Color c = pFader.gameObject.GetComponent<SpriteRenderer>().color;

        fFaderTime += Time.deltaTime;
        switch(iSplashState)
        {
        case 0:
            fSplashAlpha -= Time.deltaTime;
            if(fSplashAlpha<=0)
            {
                fSplashAlpha = 0;
                iSplashState = 1;
            }
            c.a = fSplashAlpha;
            pFader.gameObject.GetComponent<SpriteRenderer>().color = c;
            break;
        case 1:
			if (fFaderTime >= 2)
                iSplashState = 2;
            break;
        case 2:
            fSplashAlpha += Time.deltaTime;
            if(fSplashAlpha>=1)
            {
                pGameSystem.SetActive(true);
                InitGameSystem();
                fFaderTime = 1;
                fSplashAlpha = 1;
                iSplashState = 3;
				pSplash.SetActive(false);
            }
            c.a = fSplashAlpha;
            pFader.gameObject.GetComponent<SpriteRenderer>().color = c;
            
            break;
        case 3:
            fSplashAlpha -= Time.deltaTime;
            if(fSplashAlpha<=0)
            {
                fSplashAlpha = 0;
                iSplashState = 4;
                pFader.SetActive(false);

                isSplash = false;
				GetComponent<CAds>().StartWhitAds();
            }
            else
            {
                c.a = fSplashAlpha;
                pFader.gameObject.GetComponent<SpriteRenderer>().color = c;
            }


            break;
        }
    }

    bool isKey=false;
    
    void Update()
    {
        // isKey latches the press so that a held Escape acts once; it clears on a frame when the
        // key is up. Escape quits from the main menu, returns to the menu from a game, and does
        // nothing in state 1.
        if(Input.GetKey(KeyCode.Escape))
        {
            if(!isKey)
            {
                isKey = true;
                switch(iState)
                {
                case STATE_MAIN_MENU:
                    Application.Quit();
                    break;
                case 1:
                    break;
                case STATE_IN_GAME:
                {
                    GameObject pBoard = GameObject.FindGameObjectWithTag("Board");
                    pBoard.GetComponent<CBoard>().BackToMain();
                    SetState(STATE_MAIN_MENU);
                }
                break;
                }
            }
        }
        else
        {
            isKey=false;
        }
        if (isSplash)
        {
            Splash();

        }

    }

	public void SetActualLevelID(int levelID)
	{
		iActualLevelID = levelID;
 		SaveLevelData();
	}

	public int GetActualLevelID()
	{
		return iActualLevelID;
	}

	public int GetMaxLevel()
	{
		return MAX_LEVELS;
	}

    /// <summary>
    /// The 0xff unplayed marker comes back as -1.
    /// </summary>
    public int GetStars(int levelID)
    {
        int stars = pLevelData[levelID + 3];
		if (stars == 0xff)
		    stars = -1;

        return stars;
    }

    /// <summary>
    /// Keeps only the best result: a lower star count never overwrites a higher one, and -1
    /// ("unplayed", stored as 0xff) never overwrites a stored count.
    /// </summary>
    public void SetStars(int levelID, int stars)
    {
        if (stars == -1)
            stars = 0xff;
		// For a new level, 0xff becomes -1 here, so even a 0-star result is stored (0 > -1);
		// storing 2 and then 1 keeps 2.
		int prev_stars=pLevelData[levelID + 3];
		if (prev_stars == 0xff)
			prev_stars = -1;
		if ((stars != 0xff) && (stars > prev_stars))
			pLevelData[levelID + 3] = (byte)stars;

        SaveLevelData();
    }

    public void Resume()
    {
        pMainMenu.SetActive(false);
        pInGame.SetActive(true);
        
        pInGame.GetComponent<CInGame>().Resume();

        SetState(STATE_IN_GAME);
    }

    /// <summary>
    /// Settings are saved before switching to in-game and starting a new board game, whereas Resume
    /// keeps the current board.
    /// </summary>
    public void Play()
    {
        SaveSettings();
		SetState(STATE_IN_GAME);
       
        pMainMenu.SetActive(false);
        pInGame.SetActive(true);

        pInGame.GetComponent<CInGame>().Play();
    }
    string GetSettingsPath()
    {
        return Application.persistentDataPath + settingsName;
    }
    
    string GetLevelPath()
    {
        return Application.persistentDataPath + levelName;
    }



	/// <summary>
	/// A missing file is created empty and then filled with the default buffer. An existing file is
	/// copied over the defaults, and the buffer grows if the file is longer. The current level is
	/// rebuilt from bytes 0–1 (44 and 1 give 300), and the data is written back.
	/// </summary>
	public void LoadLevelData()
	{
		if (!File.Exists(GetLevelPath()))
		{
			using (var fs = File.Create(GetLevelPath()))
			{
			}
			SaveLevelData();
		}
		else
		{
			levelData = File.ReadAllBytes(GetLevelPath());

			if (levelData.Length > pLevelData.Length)
				pLevelData = new byte[levelData.Length];
			for (int i = 0; i < levelData.Length; i++)
				pLevelData[i] = levelData[i];

			  
			iActualLevelID = pLevelData[0] + pLevelData[1] * 256;

			SaveLevelData();
		}
	}

	/// <summary>
	/// With t at 0, t becomes the whole level ID and the byte cast keeps its low 8 bits, so 300 is
	/// stored as 44 and 1. Bytes 2 and 3 are cleared on every save.
	/// </summary>
	public void SaveLevelData()
	{
		int t = 0;
		int s = iActualLevelID / 256;

		t = iActualLevelID - t*256;

		pLevelData[0] = (byte)t;
		pLevelData[1] = (byte)s;
		pLevelData[2] = 0;
		pLevelData[3] = 0;
		File.WriteAllBytes(GetLevelPath(), pLevelData);
	}

    /// <summary>
    /// A missing file gets sound on and the other flags off, and is then written. An existing file
    /// replaces the buffer wholesale, so the file's length sets the buffer size, and only bytes 0,
    /// 1 and 7 are read.
    /// </summary>
    public void LoadSettings()
    {

        settingsData = new byte[SETTINGS_DATA_SIZE];
        for(int i=0;i<settingsData.Length;i++)
            settingsData[i] = 0;

        if(!File.Exists(GetSettingsPath()))
        {
            using (var fs = File.Create(GetSettingsPath()))
            {
            }
            isSound = true;
            isRating = false;
            isNoAds = false;
            iHScore = 0;
            SaveSettings();
        }
        else
        {
            settingsData = File.ReadAllBytes(GetSettingsPath());

            if(settingsData[SETTINGS_SOUND_SWITCH]==1)
                isSound = true;
            else
                isSound = false;

            if (settingsData[SETTINGS_RATE] == 1)
                isRating = true;
            else
                isRating = false;

            if(settingsData[SETTINGS_NOADS]==1)
                isNoAds = true;
            else
                isNoAds = false;
        }

    }
    /// <summary>
    /// Only the three flag bytes are rewritten; any other bytes loaded from the file are saved back
    /// unchanged.
    /// </summary>
    public void SaveSettings()
    {
        if(isSound)
            settingsData[SETTINGS_SOUND_SWITCH] = 1;
        else
            settingsData[SETTINGS_SOUND_SWITCH] = 0;

        if(isRating)
            settingsData[SETTINGS_RATE] = 1;
        else
            settingsData[SETTINGS_RATE] = 0;

        if(isNoAds)
            settingsData[SETTINGS_NOADS] = 1;
        else
            settingsData[SETTINGS_NOADS] = 0;

        File.WriteAllBytes(GetSettingsPath(), settingsData);
    }
}
