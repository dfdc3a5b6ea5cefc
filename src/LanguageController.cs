/*
 * Localizes the UI. At Awake it loads a TextConfigData asset from Resources and picks a language
 * index from the saved preference or the system language; at Start it writes every assigned
 * TextMeshPro from that asset. Each lookup takes a text row by one of the fixed ids below, then
 * the column for the current language index. NextLanguage and PreviousLanguage cycle the index
 * through 0 to 5, swap the flag sprite, save the choice to PlayerPrefs and rewrite all texts.
 * Other components pull mission, hint and result texts through the Get methods.
 */
using UnityEngine;
using TMPro;

public class LanguageController : MonoBehaviour {

    private static LanguageController _instance;
    /// <summary>
    /// The first assignment wins; a later instance setting it leaves the original in place.
    /// </summary>
    public static LanguageController Instance
    {
        get{return _instance;}
        set
        {
            if(_instance == null)
            {
                _instance = value;
            }
        }
    }

    public tk2dSprite languageIcon;

	public TextMeshPro pauseText;
	public TextMeshPro[] settingsTexts;
	public TextMeshPro[] instructionTexts;
	public TextMeshPro[] aboutTexts;
	public TextMeshPro[] musicTexts;
	public TextMeshPro[] soundsTexts;
	public TextMeshPro upgradesText;
	public TextMeshPro skinsText;
	public TextMeshPro doubleCoinsText;
	public TextMeshPro magnetText;
	public TextMeshPro surfingText;
	public TextMeshPro droneRageText;
	public TextMeshPro[] missionsTexts;
	public TextMeshPro doubleTapText;
	public TextMeshPro continueText;
	public TextMeshPro quitText;
	public TextMeshPro saveMeText;
	public TextMeshPro amazingText;
	public TextMeshPro[] coinsTexts;
	public TextMeshPro[] scoreTexts;
	public TextMeshPro[] bestScoreTexts;
	public TextMeshPro[] playTexts;
	public TextMeshPro[] instructionsTexts;
	public TextMeshPro[] useText;
	public TextMeshPro bonusText;
	public TextMeshPro dailyDoubleUpgradeText;
	public TextMeshPro magnetUpgradeText;
	public TextMeshPro surfUpgradeText;
	public TextMeshPro droneRageUpgradeText;
	public TextMeshPro tapToPlayText;
	public TextMeshPro[] areYouSureText;
	public TextMeshPro[] yesText;
	public TextMeshPro[] noText;

	
    //menu
	private int _iPause;
	/// <summary>
	/// Row ids into _textData.texts; _iPause has no initializer and so is 0. Each id needs a row in
	/// the asset, and each row an entry for every language index, or the lookup throws.
	/// </summary>
	private int _iSettings = 1;
	private int _iInstructions  =2;
	private int _iAbout =3;
	//settings
	private int _iMusic = 4;
	private int _iSounds =5; 
	//upgrades
	private int _iUpgrades = 6;
	private int _iSkins = 7;
	private int _iDoubleCoins = 8;
	private int _iMagnet =9;
	private int _iSurfing= 10;
	private int _iDroneRage =11;
	//missions
	private int _iMissions =12;
	//pause
	private int _iDoubleTap =13;
	private int _iContinue= 14;
	private int _iQuit= 15;
	//continue
	private int _iSaveMe =16;
	//result
	private int _iAmazing = 17;
	private int _iWonderful = 18;
	private int _iPerfect = 19;
	private int _iExcellent = 20;
	private int _iNotBad = 21;
	private int _iScore = 22;
	private int _iBestScore = 23;
	private int _iCoins =24;
	private int _iPlay=25;
	private int _iInstructionsText =26;
	private int _iUseText =27;
	private int _iFillDoubleCoinMeter =28;
	private int _iGainMoreCoins =29;
	private int _iPlusHighScore =30;
	private int _iBonus =31;
	private int _iDoubleCoinsUpgrade = 32;
	private int _iMagnetUpgrade =33;
	private int _iSurfUpgrade =34;
	private int _iDroneRageUpgrade =35;
	private int _itapToPLay=36;
	private int _iAreYouSure =37;
	private int _iYes =38;
	private int _iNo =39;

	
    /// <summary>
    /// Column index into each text row; it starts at -1 and is only usable after InitDeviceLanguage
    /// sets it in Awake.
    /// </summary>
    private int _iDeviceLanguage = -1;
    private TextConfigData _textData;

    void Awake()
    {
        Instance = this;
        // Loaded before any text lookup; Start relies on Awake having run first.
        _textData = Resources.Load("Configs/_configTexts",typeof(TextConfigData)) as TextConfigData;
        // A saved name takes priority over the system language; an empty result means nothing was
        // saved.
        currentLanguage = PlayerPrefs.GetString("Language",string.Empty);
		InitDeviceLanguage();
    }

    string currentLanguage = string.Empty;
    void InitDeviceLanguage()
    {
        if(currentLanguage == string.Empty)
        {
            currentLanguage = Application.systemLanguage.ToString();
        }

		print(currentLanguage);

        // Maps the language name to an index field of the asset; any unlisted name falls back to
        // the English index.
        switch(currentLanguage)
        {
            case "Slovak":
                 _iDeviceLanguage = _textData.EN;
                break;
            case "English":
                 _iDeviceLanguage = _textData.EN;
                break;
            case "Dutch":
                 _iDeviceLanguage = _textData.DE;
                break;
            case "French":
                 _iDeviceLanguage = _textData.FR;
                break;
            case "German":
                 _iDeviceLanguage = _textData.DE;
                break;
            case "Italian":
                 _iDeviceLanguage = _textData.IT;
                break;
            case "Portuguese":
                 _iDeviceLanguage =_textData.PT;
                break;
            case "Spanish":
                 _iDeviceLanguage = _textData.ES;
                break;
            default:
                _iDeviceLanguage = _textData.EN;
                break;
        }
    }
    
    /// <summary>
    /// Wraps from 5 back to 0, so six languages are expected; PreviousLanguage wraps the other way.
    /// </summary>
    public void  NextLanguage()
    {
        _iDeviceLanguage++;

        if(_iDeviceLanguage > 5)
        {
            _iDeviceLanguage =0;
        }

        ChangeLanguageInGame();     
    }

    public void PreviousLanguage()
    {
         _iDeviceLanguage--;

        if(_iDeviceLanguage < 0)
        {
            _iDeviceLanguage =5;
        }

        ChangeLanguageInGame();
    }

    void ChangeLanguageInGame()
    {
        switch(_iDeviceLanguage)
        {
            case 0:
                 // Sprite ids follow the index; any index outside 0 to 5 shows the same sprite as
                 // 0.
                 languageIcon.SetSprite(49);
                break;
            case 1:
                  languageIcon.SetSprite(54);
                break;
            case 2:
                  languageIcon.SetSprite(55);
                break;
            case 3:
                  languageIcon.SetSprite(56);
                break;
            case 4:
                  languageIcon.SetSprite(53);
                break;
            case 5:
                  languageIcon.SetSprite(52);
                break;
            default:
                  languageIcon.SetSprite(49);
                break;
        }

        // Called directly so the new choice is written to PlayerPrefs at once, not only at quit.
        OnApplicationQuit();
        
        ChangeSpecificMesh(pauseText,_iPause);

		for (int i = 0; i < settingsTexts.Length; i++)
		{
			 ChangeSpecificMesh(settingsTexts[i],_iSettings);
		}

        for (int i = 0; i < instructionTexts.Length; i++)
		{
			 ChangeSpecificMesh(instructionTexts[i],_iInstructions);
		}

		  for (int i = 0; i < aboutTexts.Length; i++)
		{
			 ChangeSpecificMesh(aboutTexts[i],_iAbout);
		}

		 for (int i = 0; i < musicTexts.Length; i++)
		{
			 ChangeSpecificMesh(musicTexts[i],_iMusic);
		}

		 for (int i = 0; i < soundsTexts.Length; i++)
		{
			 ChangeSpecificMesh(soundsTexts[i],_iSounds);
		}

		ChangeSpecificMesh(upgradesText,_iUpgrades);
		ChangeSpecificMesh(skinsText,_iSkins);
		ChangeSpecificMesh(doubleCoinsText,_iDoubleCoins);
		ChangeSpecificMesh(magnetText,_iMagnet);
		ChangeSpecificMesh(surfingText,_iSurfing);
		ChangeSpecificMesh(droneRageText,_iDroneRage);

		 for (int i = 0; i < missionsTexts.Length; i++)
		{
			 ChangeSpecificMesh(missionsTexts[i],_iMissions);
		}

		ChangeSpecificMesh(doubleTapText,_iDoubleTap);
		ChangeSpecificMesh(continueText,_iContinue);
		ChangeSpecificMesh(quitText,_iQuit);
		ChangeSpecificMesh(saveMeText,_iSaveMe);

		 for (int i = 0; i < coinsTexts.Length; i++)
		{
			 ChangeSpecificMesh(coinsTexts[i],_iCoins);
		}

		 for (int i = 0; i < scoreTexts.Length; i++)
		{
			  ChangeSpecificMesh(scoreTexts[i],_iScore);
		}

		 for (int i = 0; i < bestScoreTexts.Length; i++)
		{
			  ChangeSpecificMesh(bestScoreTexts[i],_iBestScore);
		}

		 for (int i = 0; i < playTexts.Length; i++)
		{
			  ChangeSpecificMesh(playTexts[i],_iPlay);
		}
		
		 for (int i = 0; i < instructionsTexts.Length; i++)
		{
			  ChangeSpecificMesh(instructionsTexts[i],_iInstructionsText);
		}

		 for (int i = 0; i < useText.Length; i++)
		{
			  ChangeSpecificMesh(useText[i],_iUseText);
		}

		ChangeSpecificMesh(bonusText,_iBonus);
		ChangeSpecificMesh(dailyDoubleUpgradeText,_iDoubleCoinsUpgrade);
		ChangeSpecificMesh(magnetUpgradeText,_iMagnetUpgrade);
		ChangeSpecificMesh(surfUpgradeText,_iSurfUpgrade);
		ChangeSpecificMesh(droneRageUpgradeText,_iDroneRageUpgrade);
		ChangeSpecificMesh(tapToPlayText,_itapToPLay);

		 for (int i = 0; i < areYouSureText.Length; i++)
		{
			  ChangeSpecificMesh(areYouSureText[i],_iAreYouSure);
		}

		 for (int i = 0; i < yesText.Length; i++)
		{
			  ChangeSpecificMesh(yesText[i],_iYes);
		}

		 for (int i = 0; i < noText.Length; i++)
		{
			  ChangeSpecificMesh(noText[i],_iNo);
		}
    }
    /// <summary>
    /// Turns the two characters /n into a newline, then upper-cases only the very first character
    /// and lower-cases every other letter; non-letters pass through. For example "PLAY/nNOW"
    /// becomes "Play" and "now" on two lines. If the first character isn't a letter, nothing is
    /// upper-cased.
    /// </summary>
    private void ChangeSpecificMesh(TextMeshPro textMesh, int textId)
    {
		string replaced = _textData.texts[textId].texts[_iDeviceLanguage].Replace("/n","\n");

		string correctFontCaps = string.Empty;

		for (int i = 0; i < replaced.Length; i++)
		{
			if(char.IsLetter(replaced[i]))
			{
				if(i==0)
				{
					correctFontCaps+= char.ToUpper(replaced[i]);
				}
				else
				{
					correctFontCaps+= char.ToLower(replaced[i]);
				}
			}
			else
			{
				correctFontCaps+=replaced[i];
			}
		}

		textMesh.text = correctFontCaps;
    }


	/// <summary>
	/// Stores the language by name so that InitDeviceLanguage can map it back; the order is 0
	/// English, 1 German, 2 French, 3 Portuguese, 4 Spanish, 5 Italian.
	/// </summary>
	void OnApplicationQuit()
	{
		switch(_iDeviceLanguage)
        {
            case 0:
                  PlayerPrefs.SetString("Language","English");
                break;
            case 1:
                   PlayerPrefs.SetString("Language","German");
                break;
            case 2:
                  PlayerPrefs.SetString("Language","French");
                break;
            case 3:
                   PlayerPrefs.SetString("Language","Portuguese");
                break;
            case 4:
                    PlayerPrefs.SetString("Language","Spanish");
                break;
            case 5:
                 PlayerPrefs.SetString("Language","Italian");
                break;
            default:
                   PlayerPrefs.SetString("Language","English");
                break;
        }
	}

	// Use this for initialization
	void Start ()
	{
	    // Runs after Awake has loaded the asset and chosen the index, and also saves the language.
	    ChangeLanguageInGame();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public string GetMissionText(int index,int value)
    {
      // Every capital X in the mission text becomes the number, so value 10 turns "Run X m" into
      // "Run 10 m"; a lower-case x is left alone.
      return _textData.missions[index].texts[_iDeviceLanguage].Replace("X",value.ToString());
    }
    
    public string GetFillDoubleCoinText()
    {
        // These getters return the stored text as it is, without the /n replacement or case change
        // that ChangeSpecificMesh applies.
        return _textData.texts[_iFillDoubleCoinMeter].texts[_iDeviceLanguage];
    }

	public string GetGainMoreCoinsText()
    {
        return _textData.texts[_iGainMoreCoins].texts[_iDeviceLanguage];
    }

	public string GetPlusHighScoreText()
    {
        return _textData.texts[_iPlusHighScore].texts[_iDeviceLanguage];
    }

    /// <summary>
    /// Levels 0 to 3 each pick a quote, with level 1 choosing between two at random; any other
    /// level leaves the current text unchanged.
    /// </summary>
    public void GetResultScreenQuote(int level)
    {
        switch(level)
        {
            case 0:
              amazingText.text =  _textData.texts[_iNotBad].texts[_iDeviceLanguage];
              break;
            case 1:
             amazingText.text = UnityEngine.Random.value > 0.5f? _textData.texts[_iPerfect].texts[_iDeviceLanguage] : _textData.texts[_iExcellent].texts[_iDeviceLanguage];
            break;
            case 2:
            amazingText.text = _textData.texts[_iWonderful].texts[_iDeviceLanguage];
            break;
            case 3:
             amazingText.text = _textData.texts[_iAmazing].texts[_iDeviceLanguage];
            break;
        }
    }
}
