/*
 * Runs the main game scene: the menu and its windows, choosing and buying worlds, localizing the
 * UI text, keeping score during a run, and the game-over, achievement and rate-prompt flow.
 * Lasting state lives in PlayerPrefs and in static fields, because most transitions reload the
 * "SandBox" scene. Start then rebuilds the UI from those values, and the static isRestart decides
 * whether the menu or the running game appears. Paid purchases are asynchronous: the buy methods
 * store currentButtonNumber, and the static PurchaseManager event handler later reads it. During
 * play, coroutines drain the score, apply a temporary x2 multiplier and time the loading overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using ArabicSupport;
using System.Xml.Serialization ;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Assigned in every Awake, so after a scene reload it points at the new controller and not at
    /// the destroyed one.
    /// </summary>
    public static GameController Instance { get; private set; }
    //=======================================Other===================================
    [HideInInspector]
    public static int scoreMultiply = 1;

    //================================ Language Name==========================
    public GameObject EasyCoin1;
    public GameObject EasyCoin15;
    [SerializeField]
    private Text loadingText;
    /// <summary>
    /// The ordinal of each value is what gets stored under the "language" PlayerPrefs key (EN is 0,
    /// KR is 11). Reordering or inserting values changes the meaning of languages players have
    /// already saved.
    /// </summary>
    private enum LanguageName
    {
        EN, RU, JP,
        ES, PT, DE,
        CNT, CNS, IT,
        FR, AR, KR
    };

    /// <summary>
    /// Seconds of accumulated play, kept in the "TotalPlaying" pref, after which Update marks the
    /// rate banner as due.
    /// </summary>
    [SerializeField]
    private int timeFirstRate;
    /// <summary>
    /// When true and the "Rate" pref is not 1, restartLevel shows the rate window instead of
    /// reloading the scene.
    /// </summary>
    private bool needRateBanner;

    [Header("==== Language logic")]
    public Text[] languageTextMassiv;

    /// <summary>
    /// SetLanguage walks these keys in step with languageTextMassiv. Index 14 is skipped, so
    /// entries 0 to 13 use key ordinal i and entries from 15 on use i - 1. For example, [18] gets
    /// PleaseRate and [28] gets Training.
    /// </summary>
    private enum LanguageTextKeys
    {
        NewGame, Records, Options, Worlds, Exit,
        Sound, Music, RateGame, Language, Restart, FreeCoins, MainMenu,
        // 16 texts!!!!
        GameOver, Buy, FirstCoins, PromoUp, PromoDown, PleaseRate,
        Go, CoinsError, Copyright, Site, LogError,
        RemindLater, Yes, No, Successfully, Training
    };

    /// <summary>
    /// Set by LanguageButton and LanguageDebug, then consumed on the next Update, which reruns
    /// SetLanguage.
    /// </summary>
    private bool needLanguageChange;

    private string changeNameLanguage;
    //======================================================================

    [Space]
    [Header("==== Start scene")]
    public Text promoText;
    public GameObject promoButton;
    public Text promoButtonText;

    /// <summary>
    /// Shown by LogErrorImage in place of logError while Arabic is the active language.
    /// </summary>
    public GameObject arButton;
    public Text arError1;
    public Text arError2;

    public GameObject arrCopyright2;
    public GameObject jpCopyright2;

    /// <summary>
    /// Passed through ArabicFixer once in Start, so this label always shows shaped Arabic whatever
    /// the current language is.
    /// </summary>
    public Text arrLangButtonChooseFix;

    /// <summary>
    /// Holds the score digits while Arabic is active, because scoreText then carries only the
    /// shaped label.
    /// </summary>
    public Text arabicScore;

    /// <summary>
    /// Prefab that StartStudy instantiates at the origin with no rotation.
    /// </summary>
    public GameObject studyObjects;
    public GameObject finalStudyLogo;
    public Text yesForStartStudy;
    public GameObject textBox;

    public GameObject shopNameObj;
    public Text shopNameText;

    public GameObject promoWindow;
    public GameObject freeCoinsWindow;
    public GameObject freeCoinsBG;
    public GameObject menuWindow;
    public GameObject Camera;
    public GameObject player;
    public GameObject gameName;
    public GameObject BG;

    public GameObject worldsWindow;
    public GameObject[] torchWorld;
    public GameObject[] platformWorld;
    public GameObject[] greenballWorld;
    public GameObject[] clouds;

    public GameObject optionsWindow;
    public GameObject languageWindow;

    public GameObject rateWindow;

    public GameObject manualWindow;
    //======================================================================================================================
    [SerializeField]
    private GameObject coinsError;
    /// <summary>
    /// Shown for 1.5 seconds by LogErrorImage when the language is not Arabic.
    /// </summary>
    [SerializeField]
    private GameObject logError;
    public Text coinsText;
    
    /// <summary>
    /// Coins deducted for each coin-bought world, and the number shown in worldPriceText.
    /// </summary>
    public int worldPrice;
    public Text worldPriceText;

    /// <summary>
    /// Full-screen overlay shown by startScreen for startWaitTimeScreen seconds. StudyExit also
    /// shows it right before a reload.
    /// </summary>
    public GameObject downloadScreen;
    public float startWaitTimeScreen;


    public GameObject totalCoinsImage;

    /// <summary>
    /// Chooses which catalogue the world buttons show. False means coin-bought worlds tracked by
    /// "Access"+n keys; true means paid worlds tracked by "sworld"+n keys. Only OpenAndCloseShop
    /// flips it.
    /// </summary>
    private bool isShopWorlds;
    //======================================================================================================================
    public Sprite[] listWorldImagesFree;
    public Sprite[] listWorldImagesShop;
    /// <summary>
    /// Six buttons reused by every page. Button j stands for world j+1 on page 1, j+7 on page 2 and
    /// j+13 on page 3.
    /// </summary>
    public GameObject[] listWorldButtons;
    public Text[] listWorldText;

    /// <summary>
    /// Page tabs. The enabled state of each tab's Outline is the only record of which page is
    /// shown, and ButtonsConfiguration and ButtonsActivator read it back.
    /// </summary>
    public Text[] listActiveButtons;
    //======================================================================================================================
    public GameObject shopButtonB;
    //======================================================================================================================

    //Achivment
    
    private PurchaseManager _PurchaseManager;
    private const string achiv03 = "YOUR_ACHIEVEMENT_03_ID";
    private const string achiv04 = "YOUR_ACHIEVEMENT_04_ID";
    private const string achiv05 = "YOUR_ACHIEVEMENT_05_ID";
    private const string achiv06 = "YOUR_ACHIEVEMENT_06_ID";
    private const string achiv08 = "YOUR_ACHIEVEMENT_08_ID";
    private const string achiv09 = "YOUR_ACHIEVEMENT_09_ID";
    private const string leaderboard = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// 1-based world button recorded just before a purchase request, and read later by the purchase
    /// callback; BuyStarterPack sets it to 12.
    /// </summary>
    private int currentButtonNumber;
    /// <summary>
    /// Number of the selected world, loaded from the "myWorld" pref in Start and updated when a
    /// world is chosen.
    /// </summary>
    public static int numberActiveWorld;
    /// <summary>
    /// Static, so it survives LoadScene. restartLevel sets it so the next Start skips the menu;
    /// MainMenu and Rate clear it.
    /// </summary>
    private static bool isRestart = false;
    /// <summary>
    /// Static, so the automatic sign-in in Start is attempted at most once per application run, not
    /// on every scene reload.
    /// </summary>
    private static bool startGameLoginCheck = false;
    /// <summary>
    /// Static copy of the "NeedStudy" pref, read in Awake and changed by the study buttons.
    /// </summary>
    public static bool isStudy;
    /// <summary>
    /// Start hides every entry; moveCoordinateBGB1 computes its targets around entry 0.
    /// </summary>
    public GameObject[] LevelBGB;

    /// <summary>
    /// Runs before Start on each scene load: registers the singleton, finds the purchase manager
    /// and subscribes to its static purchase event.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        _PurchaseManager = FindObjectOfType<PurchaseManager>();


        // The event is static, so this subscription outlives a scene unless OnDestroy removes it.
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
        // Any stored value other than 1, including the default 0 for a missing key, means no
        // tutorial.
        if (PlayerPrefs.GetInt("NeedStudy") != 1)
        {
            isStudy = false;
        }
        else if(PlayerPrefs.GetInt("NeedStudy") == 1)
        {
            isStudy = true;
        }
    }
    /// <summary>
    /// Unsubscribing here stops a static event from calling a handler on a controller destroyed by
    /// a scene reload, which would duplicate calls after each reload.
    /// </summary>
    private void OnDestroy()
    {
        PurchaseManager.OnPurchaseNonConsumable -= PurchaseManager_OnPurchaseNonConsumable;
    }

    /// <summary>
    /// Purchase callback. Any product other than "ad" is treated as a single paid world identified
    /// by currentButtonNumber. "ad" is the starter pack, which grants worlds 2 and 4 plus 100
    /// coins.
    /// </summary>
    private void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id != "ad")
        {
            // The product id itself becomes the PlayerPrefs key. For ButtonsActivator and
            // BuyFreeAndShop to see a world as owned, the id must equal the "sworld"+n key they
            // read.
            PlayerPrefs.SetInt(args.purchasedProduct.definition.id, 1);
            var ok = PlayerPrefs.GetInt(args.purchasedProduct.definition.storeSpecificId);
            // Any argument other than "ad" only refreshes the buttons and the achievement in
            // PurchaseFix, so the exact index passed here does not matter.
            PurchaseFix((currentButtonNumber - 1).ToString());
            ExplosionActivationAndMove(currentButtonNumber);
            Managers.Audio.PlaySound(Resources.Load("SFX/Buy") as AudioClip);
            // Worlds 2 and 4 make up the starter pack, and OpenAndCloseShop offers the promo only
            // while neither is owned, so buying either one hides the promo button.
            if(currentButtonNumber ==2 || currentButtonNumber ==4)
            {
                promoButton.SetActive(false);
            }
        }
        else
        {
            // The same grant block appears in NetworkPurchaseCheck. The keys written in both
            // places must stay the same.
            PlayerPrefs.SetInt("ad", 1);
            PlayerPrefs.SetInt("sworld2", 1);
            PlayerPrefs.SetInt("sworld4", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
            PlayerPrefs.SetInt("StarterPack", 1);
            PlayerPrefs.SetInt("Promo", 1);
            PurchaseFix("ad");
            Managers.Audio.PlaySound(Resources.Load("SFX/Buy") as AudioClip);
        }
    }

    /// <summary>
    /// Refreshes the UI after any purchase. For the starter pack it also closes the promo,
    /// switching to the shop view if needed, and plays explosions on buttons 2 and 4. The first
    /// purchase of any kind unlocks achievement 09.
    /// </summary>
    private void PurchaseFix(string arg)
    {
        if (arg != "ad")
        {
            ButtonsActivator();
        }
        else
        {
            // ClosePromo flips isShopWorlds through OpenAndCloseShop, so it is called only when
            // the shop view is not already open; otherwise the view would switch back to the coin
            // worlds.
            if (!isShopWorlds)
            {
                ClosePromo();
            }
            promoButton.SetActive(false);
            ButtonsActivator();
            ExplosionActivationAndMove(2);
            ExplosionActivationAndMove(4);
        }
        // The local flag makes the report happen at most once per install, even when later
        // purchases arrive.
        if (PlayerPrefs.GetInt("ACHV_09") != 1)
        {
            PlayerPrefs.SetInt("ACHV_09", 1);
            GetTheAchiv(achiv09);
        }
    }
    //Check the purchase on the Network
    void NetworkPurchaseCheck()
    {
        // Restores store purchases that the local prefs lack, for example after reinstalling.
        // Nothing happens when the user is not signed in.
        if (Social.localUser.authenticated)
        {
            // Checks paid worlds 1 to 6 only. A world already flagged locally is skipped, so
            // repeated checks do not replay explosions.
            for (int i = 1; i < 7; i++)
            {
                if (PurchaseManager.CheckBuyState("sworld" + i) && PlayerPrefs.GetInt("sworld" + i) != 1)
                {
                    PlayerPrefs.SetInt("sworld" + i, 1);
                    PurchaseFix((i - 1).ToString());
                    ExplosionActivationAndMove(i);
                }
            }
            if (PurchaseManager.CheckBuyState("ad") && PlayerPrefs.GetInt("ad") != 1)
            {
                PlayerPrefs.SetInt("ad", 1);
                PlayerPrefs.SetInt("sworld2", 1);
                PlayerPrefs.SetInt("sworld4", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
                PlayerPrefs.SetInt("StarterPack", 1);
                PlayerPrefs.SetInt("Promo", 1);
                PurchaseFix("ad");
            }
        }
    }

    /// <summary>
    /// Sets the animator bool that selects the theme of each level object, built from a prefix and
    /// the stored world number. Coin worlds use PL, GB, T and P; paid worlds add an S. For example,
    /// platformWorld 3 on a coin world sets "PL3" and on a paid world "PLS3".
    /// </summary>
    void AnimatorActivation(bool isShopWorld)
    {
        if (!isShopWorld)
        {
            for (int i = 0; i < platformWorld.Length; i++)
            {
                platformWorld[i].GetComponent<Animator>().SetBool("PL" +
                    PlayerPrefs.GetInt("platformWorld"), true);
            }
            for (int i = 0; i < greenballWorld.Length; i++)
            {
                greenballWorld[i].GetComponent<Animator>().SetBool("GB" +
                    PlayerPrefs.GetInt("greenballWorld"), true);
            }
            for (int i = 0; i < torchWorld.Length; i++)
            {
                torchWorld[i].GetComponent<Animator>().SetBool("T" +
                    PlayerPrefs.GetInt("torchWorld"), true);
            }
            // The player uses "playerWorld", which BuyFreeAndShop always sets to the same number
            // as the three other theme keys.
            player.GetComponent<Animator>().SetBool("P" +
                 PlayerPrefs.GetInt("playerWorld"), true);
            // Clouds are handled only on the coin-world path; CloudsActivator checks the world
            // number itself.
            CloudsActivator();
        }
        else
        {
            for (int i = 0; i < platformWorld.Length; i++)
            {
                platformWorld[i].GetComponent<Animator>().SetBool("PLS" +
                    PlayerPrefs.GetInt("platformWorld"), true);
            }
            for (int i = 0; i < greenballWorld.Length; i++)
            {
                greenballWorld[i].GetComponent<Animator>().SetBool("GBS" +
                    PlayerPrefs.GetInt("greenballWorld"), true);
            }
            for (int i = 0; i < torchWorld.Length; i++)
            {
                torchWorld[i].GetComponent<Animator>().SetBool("TS" +
                    PlayerPrefs.GetInt("torchWorld"), true);
            }
            player.GetComponent<Animator>().SetBool("PS" +
                PlayerPrefs.GetInt("playerWorld"), true);
        }
    }

    /// <summary>
    /// Clouds appear only for coin world 5. The CloudMover references are cached only in that case,
    /// so the entries of cloudMovers stay null otherwise.
    /// </summary>
    void CloudsActivator()
    {
        if(PlayerPrefs.GetInt("playerWorld") == 5 && 
            PlayerPrefs.GetInt("isShopWorld") != 1)
        {
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].SetActive(true);
                // cloudMovers must already be allocated, which is why Start creates the array
                // before it calls AnimatorActivation.
                cloudMovers[i] = clouds[i].GetComponent<CloudMover>();
            }
        }
        else
        {
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Repositions the nine clouds that belong to one background tile: "BG0" covers entries 0 to 8,
    /// "BG1" 9 to 17 and "BG2" 18 to 26. Any other name falls back to the BG0 range. It needs
    /// clouds to have at least 27 entries and CloudsActivator to have filled the cache.
    /// </summary>
    public void CloudsNewPosition(string parentName)
    {
        int min= 0;
        int max = 9;
        switch(parentName)
        {
            case "BG0":
                min = 0;
                max = 9;
                break;
            case "BG1":
                min = 9;
                max = 18;
                break;
            case "BG2":
                min = 18;
                max = 27;
                break;
        }
     
        // min is advanced as the loop index, so the switch only has to set the half-open range
        // [min, max).
        for(; min < max; min++)
        {
            cloudMovers[min].NewPlatformPosition();
            // Colours change only on calls made while moveCheck is 3, 4 or 5, that is the 4th, 5th
            // and 6th calls in this scene, because moveCheck is incremented after the loop.
            if(moveCheck > 2 && moveCheck < 6)
                cloudMovers[min].ChangeCurrentColor();
        }

        moveCheck++;
    }

    /// <summary>
    /// Copies the server state of two achievements into prefs: "LessTime" follows achiv04 and
    /// "TwiceCoins" follows PlayerController.achiv02. An empty result leaves both prefs unchanged.
    /// </summary>
    void AchievementCheck()
    {
        Social.LoadAchievements(achievements => {

            if (achievements.Length > 0)
            {
                foreach (IAchievement achievement in achievements)
                {
                    // The id check is repeated in the else branch, so a matching but incomplete
                    // achievement writes 0, while an unrelated achievement touches neither key.
                    if (achievement.id == achiv04 && achievement.completed)
                    {
                        PlayerPrefs.SetInt("LessTime", 1);
                    }
                    else if (achievement.id == achiv04)
                    {
                        PlayerPrefs.SetInt("LessTime", 0);
                    }
                    if (achievement.id == PlayerController.achiv02 && achievement.completed)
                    {
                        PlayerPrefs.SetInt("TwiceCoins", 1);
                    }
                    else if (achievement.id == PlayerController.achiv02)
                    {
                        PlayerPrefs.SetInt("TwiceCoins", 0);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Rebuilds the scene from prefs and statics on every load. Static score state is reset at the
    /// end because static fields keep their values across LoadScene.
    /// </summary>
    void Start()
    {
        arabicScore.gameObject.SetActive(false);
        arrLangButtonChooseFix.text = ArabicFixer.Fix(arrLangButtonChooseFix.text);

        // The chained assignment runs the property setter first, which also pushes the saved
        // volume to the audio manager, and then copies the same value to the slider.
        soundSlider.value = SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
        musicSlider.value = MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        Managers.Audio.PlayRandomMusic();

        // Must come before AnimatorActivation, whose cloud path writes into this array.
        cloudMovers = new CloudMover[clouds.Length];
        versionText.text = Application.version;
        // Play time from earlier sessions. Update adds the time since this scene loaded to it.
        timeToRate = PlayerPrefs.GetFloat("TotalPlaying");

        PlayGamesPlatform.Activate();
        // The sign-in callback does nothing. AchievementCheck below runs only if the user already
        // counts as authenticated at this point, so later scene loads are what sync achievements.
        if (!Social.localUser.authenticated)
        {
            if (!startGameLoginCheck)
            {
                startGameLoginCheck = true;
                Social.localUser.Authenticate(success =>
                {
                    return;
                });
            }
        }
        
        if (Social.localUser.authenticated)
        {
           AchievementCheck();
        }

        freeCoinsBG.SetActive(false);
        freeCoinsWindow.SetActive(false);

        promoWindow.SetActive(false);

        // A "Rate" pref of 1 marks the banner as due, which stops Update from running the
        // play-time counter again; restartLevel also checks the pref and skips the window.
        if (PlayerPrefs.GetInt("Rate") == 1)
        {
            needRateBanner = true;
        }

        manualWindow.SetActive(false);

        BGB_MoveCoordinate = new Vector2[4];
        worldPriceText.text = LanguageManager.instance.GetWord("WorldPrice") + ":\n" + worldPrice.ToString();
        // The loading overlay covers the screen while the steps below set up the scene.
        StartCoroutine(startScreen());

        // In the tutorial only the player's first theme is set, whatever world is stored.
        if (!isStudy)
        {
            if (PlayerPrefs.GetInt("isShopWorld") != 1)
            {
                AnimatorActivation(false);
            } else
            {
                AnimatorActivation(true);
            }
        }
        else
        {
            player.GetComponent<Animator>().SetBool("P1", true);
        }
      
        coinsText.text = PlayerPrefs.GetInt("Coins").ToString();
        // Comes before SetLanguage and the start of the game flow, so anything reading the static
        // sees the stored world.
        numberActiveWorld = PlayerPrefs.GetInt("myWorld");
        SetLanguage();
        // Resetting this lets the first waitTime to finish in this scene start the score drain
        // again.
        countCoroutine = 0;

        if (isStudy)
        {
            StartStudy();
        }
        else
        {
            // Fresh entry: the menu is shown, and the camera controller and player collider stay
            // off until NewGame or CloseManual enables them.
            if (!isRestart)
            {
                menuWindow.SetActive(true);
                gameName.SetActive(true);
                versionText.gameObject.SetActive(true);
                BG.SetActive(true);
                Camera.GetComponent<CameraController>().enabled = false;
                player.GetComponent<CircleCollider2D>().enabled = false;
                scoreText.gameObject.SetActive(false);
            }
            // After restartLevel the menu is skipped and the score is visible straight away.
            if (isRestart)
            {
                menuWindow.SetActive(false);
                scoreText.gameObject.SetActive(true);
                gameName.SetActive(false);
                versionText.gameObject.SetActive(false);
                BG.SetActive(false);
            }
        }

        // The int overload of Random.Range excludes the upper bound, so this picks 0, 1, 2 or 3.
        takeBetween = UnityEngine.Random.Range(0, 4);

        for (int i = 0; i < LevelBGB.Length; i++)
        {
            LevelBGB[i].SetActive(false);
        }

        BGB_MoveCoordinate = new Vector2[4];

        gameOverText.gameObject.SetActive(false);
            restartButton.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(false);
            coinsButton.gameObject.SetActive(false);
        // These statics would otherwise keep the previous run's score, game-over flag and
        // multiplier after a reload.
        playerScore = 0;
        tempPlayerScore = 0;
        gameOver = false;
        scoreMultiply = 1;
        countScoreMultiply = 0;

    }

    /// <summary>
    /// Hides the menu background and spawns the tutorial objects; their own scripts handle the
    /// rest.
    /// </summary>
    private void StartStudy()
    {
        BG.SetActive(false);
        Instantiate(studyObjects, Vector2.zero, Quaternion.identity);
    }

    /// <summary>
    /// Each frame: syncs the volume labels, applies the one-time second-ball speed-up, handles
    /// Escape, advances the rate timer, applies pending language changes, starts the score bonus
    /// and refreshes the score text when it changes.
    /// </summary>
    void Update ()
    {       
        if(optionsWindow.activeSelf)
        {
            // Below 0.1 the audio manager is forced to 0 and the label shows "0", but the stored
            // soundVolume keeps the slider value. Otherwise N1 shows one decimal, for example 0.73
            // as "0.7".
            if (SoundVolume < 0.1f)
            {
                Managers.Audio.SoundVolume = 0;
                soundSliderText.text = "0";
            }
            else
            {
                soundSliderText.text = string.Format("{0:N1}", SoundVolume);
            }

            if (MusicVolume < 0.1f)
            {
                Managers.Audio.MusicVolume = 0;
                musicSliderText.text = "0";
            }
            else
            {
                musicSliderText.text = string.Format("{0:N1}", MusicVolume);
            }
            // Written every frame while the options window is open; OptionsButton also saves them
            // when the window closes.
            PlayerPrefs.SetFloat("SoundVolume", SoundVolume);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        }

        // Runs once per scene: checkSecondBall blocks repeats, and it also makes minusScore drain
        // 3 points instead of 1.
        if(LevelGenerator.needSecondBall && !checkSecondBall)
        {
            checkSecondBall = true;
            verticalSpeed += 3;
        }
        // Escape goes back one level through the same toggles the buttons use: options return to
        // the menu, language returns to options, and worlds return to the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (optionsWindow.activeSelf)
            {
                OptionsButton();
            }
            else if (languageWindow.activeSelf)
            {
                LanguageWindow();
            }
            else if (worldsWindow.activeSelf)
            {
                OpenWorldsButton();
            }
        }

        // Accumulated play time is stored as timeToRate plus the seconds in this scene, and stops
        // growing once it reaches timeFirstRate. For example, with 100 saved and a threshold of
        // 300, the banner becomes due 200 seconds into the scene, in the same frame the value is
        // written.
        if (!needRateBanner && PlayerPrefs.GetInt("Rate")!=1)
        {
            if (PlayerPrefs.GetFloat("TotalPlaying") < timeFirstRate)
            {
                PlayerPrefs.SetFloat("TotalPlaying", timeToRate + Time.timeSinceLevelLoad);
            }

            if (PlayerPrefs.GetFloat("TotalPlaying") >= timeFirstRate)
            {
                needRateBanner = true;
            }
        }

        //========================== Language check item ===============
        if (needLanguageChange)
        {
            // Cleared before SetLanguage runs, so a language pick made in the same frame is not
            // lost; it is handled on the next frame.
            needLanguageChange = false;
            SetLanguage();
        }

        //===================== ScoreMultiply ====================
        if (needScoreMultiply == false && countScoreMultiply >= 4)
        {
            // countScoreMultiply is raised by code outside this class. At 4 or more the coroutine
            // doubles scoring, and needScoreMultiply blocks a second start until it ends.
            needScoreMultiply = true;
            StartCoroutine(scoreMultiplyIE());
        }

        // Rebuilt only when the score changed and the game-over UI is hidden, so the final score
        // stays as it was at game over.
        if (tempPlayerScore != playerScore && !gameOver && !exitButton.gameObject.activeSelf)
        {
            // Arabic shows the number in arabicScore, because scoreText holds only the shaped
            // label written by SetLanguage.
            if (PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
            {
                if (scoreMultiply == 2)
                {
                    scoreText.text = LanguageManager.instance.GetWord("Score") + ":\n x2 " + playerScore;
                }
                else
                {
                    scoreText.text = LanguageManager.instance.GetWord("Score") + ":\n" + playerScore;
                }
            }
            else
            {
                if (scoreMultiply == 2)
                {
                    arabicScore.text = "\n" + " x2 " + playerScore;
                }
                else
                {
                    arabicScore.text = "\n" + playerScore;
                }

            }

            // Remembers the shown value so the text is rebuilt only on the next change.
            tempPlayerScore = playerScore;
        }
        
    }

    /// <summary>
    /// Saves the tutorial choice and reloads. Awake then reads NeedStudy as 1 and Start runs
    /// StartStudy.
    /// </summary>
    public void YesStudy()
    {
        isStudy = true;
        PlayerPrefs.SetInt("NeedStudy", 1);
        restartLevel();
    }
    /// <summary>
    /// Declines the tutorial and goes straight into play through CloseManual.
    /// </summary>
    public void NoStudy()
    {
        PlayerPrefs.SetInt("NeedStudy", 0);
        isStudy = false;
        CloseManual();
    }
    /// <summary>
    /// Leaves the tutorial and reloads. isRestart is unchanged, so the next Start shows the menu or
    /// the game as it did before.
    /// </summary>
    public void StudyExit()
    {
        downloadScreen.SetActive(true);
        PlayerPrefs.SetInt("NeedStudy", 0);
        isStudy = false;
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        Managers.Audio.StopMusic();
        SceneManager.LoadScene("SandBox");
    }

    //================================================================
    public void GameOver()
    {
        //Achivment and leaderboard
        if (playerScore >= 1000 && PlayerPrefs.GetInt("ACHV_03") != 1)
        {
            // Each score threshold (1000, 5000, 10000, 15000) has its own once-only flag, so one
            // run can unlock several; a score of 6200 sets both 03 and 04. The flag is set before
            // GetTheAchiv, which reports only when signed in, so a threshold reached while signed
            // out is not reported again here.
            PlayerPrefs.SetInt("ACHV_03", 1);
            GetTheAchiv(achiv03);
        }
        if (playerScore >= 5000 && PlayerPrefs.GetInt("ACHV_04") != 1)
        {
            PlayerPrefs.SetInt("ACHV_04", 1);
            GetTheAchiv(achiv04);
        }
        if (playerScore >= 10000 && PlayerPrefs.GetInt("ACHV_05") != 1)
        {
            PlayerPrefs.SetInt("ACHV_05", 1);
            GetTheAchiv(achiv05);
        }
        if (playerScore >= 15000 && PlayerPrefs.GetInt("ACHV_06") != 1)
        {
            PlayerPrefs.SetInt("ACHV_06", 1);
            GetTheAchiv(achiv06);
        }
        // The result of the score report is ignored.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(playerScore, leaderboard, success =>
            {
                return;
            });
        }

        // These four are hidden again in Start and by restartLevel when the rate window opens.
        coinsButton.gameObject.SetActive(true);
        restartButton.gameObject.SetActive(true);
        gameOverText.gameObject.SetActive(true);
        exitButton.gameObject.SetActive(true);
        BG.SetActive(true);

        //UnityAds. START ==========================
        if (PlayerPrefs.GetInt("EndTimeYear") < 2000)
        {
            // An unset key reads as 0, so a year below 2000 means no end time has been stored yet.
            FirstEndTimeGeneration();
        } 
        // The DateTime constructor rejects month or day 0, which GetInt returns for missing keys;
        // the earlier default write gives valid parts.
        DateTime AddEndTimePlayerPops = new DateTime(PlayerPrefs.GetInt("EndTimeYear"), 
                                                PlayerPrefs.GetInt("EndTimeMonth"), 
                                                PlayerPrefs.GetInt("EndTimeDay"), 
                                                PlayerPrefs.GetInt("EndTimeHour"), 
                                                PlayerPrefs.GetInt("EndTimeMinute"), 
                                                PlayerPrefs.GetInt("EndTimeSecond"));

        // A positive difference means the stored end time is still in the future, so the ad
        // button's timer is turned on.
        if (AddEndTimePlayerPops.Subtract(DateTime.Now).Ticks > 0)
        {
            UnityAdsButton.Instance.EnableTimer();
        } else
        {
            UnityAdsButton.Instance.DisableTimer();
        }

    }

    /// <summary>
    /// Writes 0001-01-01 00:00:00, a valid DateTime that is always in the past, so the button
    /// starts with its timer off.
    /// </summary>
    private void FirstEndTimeGeneration()
    {
        PlayerPrefs.SetInt("EndTimeYear", 1);
        PlayerPrefs.SetInt("EndTimeMonth", 1);
        PlayerPrefs.SetInt("EndTimeDay", 1);
        PlayerPrefs.SetInt("EndTimeHour", 0);
        PlayerPrefs.SetInt("EndTimeMinute", 0);
        PlayerPrefs.SetInt("EndTimeSecond", 0);
    }

    /// <summary>
    /// A progress of 100 marks the achievement as complete. The call is skipped entirely when not
    /// signed in.
    /// </summary>
    private void GetTheAchiv(string id)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(id, 100, success => {
                return;
            });
        }
    }

    /// <summary>
    /// Dismissing the rate window just continues with the reload that restartLevel postponed.
    /// </summary>
    public void CloseRateWindow()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        rateWindow.SetActive(false);
        Managers.Audio.StopMusic();
        SceneManager.LoadScene("SandBox");
    }

    /// <summary>
    /// Fills the four targets around LevelBGB[0], offset by ±2 in x and ±1.28 in y, clockwise from
    /// the upper right. For example, at (10, 5) it gives (12, 6.28), (12, 3.72), (8, 3.72) and (8,
    /// 6.28).
    /// </summary>
    public void moveCoordinateBGB1()
    {
        BGB_MoveCoordinate[0] = new Vector2(LevelBGB[0].transform.position.x + 2f, 
            LevelBGB[0].transform.position.y + 1.28f);
        BGB_MoveCoordinate[1] = new Vector2(LevelBGB[0].transform.position.x + 2f,
            LevelBGB[0].transform.position.y - 1.28f);
        BGB_MoveCoordinate[2] = new Vector2(LevelBGB[0].transform.position.x -2f,
            LevelBGB[0].transform.position.y - 1.28f);
        BGB_MoveCoordinate[3] = new Vector2(LevelBGB[0].transform.position.x - 2f,
            LevelBGB[0].transform.position.y + 1.28f);
    }

    /// <summary>
    /// Marks the next load as a restart, so the menu is skipped. If the rate banner is due it shows
    /// the rate window instead, and the reload waits for one of the rate window buttons.
    /// </summary>
    public void restartLevel()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        isRestart = true;
        // Setting "Rate" to 1 first means the window opens only once, because the next
        // restartLevel fails this check.
        if (needRateBanner && PlayerPrefs.GetInt("Rate") !=1)
        {
            PlayerPrefs.SetInt("Rate", 1);
            coinsButton.gameObject.SetActive(false);
            restartButton.gameObject.SetActive(false);
            gameOverText.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(false);
            rateWindow.SetActive(true);
        } else
        {
            Managers.Audio.StopMusic();
            SceneManager.LoadScene("SandBox");
        }    
    }

    /// <summary>
    /// Starts the rate cycle over: play time goes back to 0 and "Rate" is cleared, so Update counts
    /// up to timeFirstRate again.
    /// </summary>
    public void RateTimeReset()
    {
        PlayerPrefs.SetFloat("TotalPlaying", 0);
        PlayerPrefs.SetInt("Rate", 0);
        rateWindow.SetActive(false);
        Managers.Audio.StopMusic();
        SceneManager.LoadScene("SandBox");
    }

    /// <summary>
    /// Shows the overlay for startWaitTimeScreen seconds. Callers that reload the scene straight
    /// away end this coroutine with the scene.
    /// </summary>
    private  IEnumerator startScreen()
    {
        downloadScreen.SetActive(true);

        yield return new WaitForSeconds(startWaitTimeScreen);

        downloadScreen.SetActive(false);
    }

    /// <summary>
    /// Chooses the page by the stored language: RU and JP have their own pages, and every other
    /// language gets the default one.
    /// </summary>
    public void Site()
    {
        if(PlayerPrefs.GetInt("language") == (int)LanguageName.RU)
        {
            Application.OpenURL("https://www.game-site.example/ru");
        } else if (PlayerPrefs.GetInt("language") == (int)LanguageName.JP)
        {
            Application.OpenURL("https://www.game-site.example/jp");
        } else
        {
            Application.OpenURL("https://www.game-site.example");
        }
    }

    /// <summary>
    /// Opens the store page and then reloads into the menu, since isRestart is cleared.
    /// </summary>
    public void Rate()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        Managers.Audio.StopMusic();
        isRestart = false;
        SceneManager.LoadScene("SandBox");
    }

    /// <summary>
    /// Saves the enum ordinal, switches the dictionary, then closes the language window. The
    /// visible text changes on the next Update through needLanguageChange.
    /// </summary>
    public void LanguageButton(string languageName)
    {
        switch (languageName)
        {
            case "EN": 
                PlayerPrefs.SetInt("language", (int)LanguageName.EN);
                LanguageManager.instance.SetLang("EN");
                break;
            case "RU":
                PlayerPrefs.SetInt("language", (int)LanguageName.RU);
                LanguageManager.instance.SetLang("RU");
                break;
            case "JP":
                PlayerPrefs.SetInt("language", (int)LanguageName.JP);
                LanguageManager.instance.SetLang("JP");
                break;
            case "ES":
                PlayerPrefs.SetInt("language", (int)LanguageName.ES);
                LanguageManager.instance.SetLang("ES");
                break;
            case "PT":
                PlayerPrefs.SetInt("language", (int)LanguageName.PT);
                LanguageManager.instance.SetLang("PT");
                break;
            case "DE":
                PlayerPrefs.SetInt("language", (int)LanguageName.DE);
                LanguageManager.instance.SetLang("DE");
                break;
            case "CNT":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNT);
                LanguageManager.instance.SetLang("CNT");
                break;
            case "CNS":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNS);
                LanguageManager.instance.SetLang("CNS");
                break;
            case "IT":
                PlayerPrefs.SetInt("language", (int)LanguageName.IT);
                LanguageManager.instance.SetLang("IT");
                break;
            case "FR":
                PlayerPrefs.SetInt("language", (int)LanguageName.FR);
                LanguageManager.instance.SetLang("FR");
                break;
            case "AR":
                PlayerPrefs.SetInt("language", (int)LanguageName.AR);
                LanguageManager.instance.SetLang("AR");
                break;
            case "KR":
                PlayerPrefs.SetInt("language", (int)LanguageName.KR);
                LanguageManager.instance.SetLang("KR");
                break;
            // An unknown code only logs a warning; the flag and window toggle below still run, so
            // SetLanguage reapplies the current language.
            default:
                Debug.LogWarning("Language button is incorrected!");
                break;
        }
        needLanguageChange = true;
        LanguageWindow();
    }

    //for debug
    public void LanguageDebug(string languageName)
    {
        // Same mapping as LanguageButton, but it does not close the language window.
        switch (languageName)
        {
            case "EN":
                PlayerPrefs.SetInt("language", (int)LanguageName.EN);
                LanguageManager.instance.SetLang("EN");
                break;
            case "RU":
                PlayerPrefs.SetInt("language", (int)LanguageName.RU);
                LanguageManager.instance.SetLang("RU");
                break;
            case "JP":
                PlayerPrefs.SetInt("language", (int)LanguageName.JP);
                LanguageManager.instance.SetLang("JP");
                break;
            case "ES":
                PlayerPrefs.SetInt("language", (int)LanguageName.ES);
                LanguageManager.instance.SetLang("ES");
                break;
            case "PT":
                PlayerPrefs.SetInt("language", (int)LanguageName.PT);
                LanguageManager.instance.SetLang("PT");
                break;
            case "DE":
                PlayerPrefs.SetInt("language", (int)LanguageName.DE);
                LanguageManager.instance.SetLang("DE");
                break;
            case "CNT":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNT);
                LanguageManager.instance.SetLang("CNT");
                break;
            case "CNS":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNS);
                LanguageManager.instance.SetLang("CNS");
                break;
            case "IT":
                PlayerPrefs.SetInt("language", (int)LanguageName.IT);
                LanguageManager.instance.SetLang("IT");
                break;
            case "FR":
                PlayerPrefs.SetInt("language", (int)LanguageName.FR);
                LanguageManager.instance.SetLang("FR");
                break;
            case "AR":
                PlayerPrefs.SetInt("language", (int)LanguageName.AR);
                LanguageManager.instance.SetLang("AR");
                break;
            case "KR":
                PlayerPrefs.SetInt("language", (int)LanguageName.KR);
                LanguageManager.instance.SetLang("KR");
                break;
            default:
                Debug.LogWarning("Language button is incorrected!");
                break;
        }
        needLanguageChange = true;
    }

    //==============================================================================================
    private void SetLanguage()
    {
        // Writes localized text into languageTextMassiv in LanguageTextKeys order, applies the
        // base font sizes, resets shared layout values and then runs the per-language method. It
        // can run again in the same scene, so every property a per-language method changes must
        // first be reset here.
        LanguageTextKeys key = LanguageTextKeys.NewGame;

        #region ==== Set language for Adds
        string word;
        for (int i = 0; i < languageTextMassiv.Length; i++)
        {
            word = key.ToString();
            // Entry 14 always shows "Buy" and does not advance key, which shifts every later entry
            // one key back.
            if(i == 14)
            {
                languageTextMassiv[i].text = LanguageManager.instance.GetWord("Buy");
            }else
            {
                languageTextMassiv[i].text = LanguageManager.instance.GetWord(word);

                //размеры шрифта
                if (PlayerPrefs.GetInt("language") == (int)LanguageName.JP ||
                    PlayerPrefs.GetInt("language") == (int)LanguageName.CNT ||
                    PlayerPrefs.GetInt("language") == (int)LanguageName.CNS ||
                    PlayerPrefs.GetInt("language") == (int)LanguageName.KR ||
                    PlayerPrefs.GetInt("language") == (int)LanguageName.AR )
                {
                    // CJK, Korean and Arabic use 60 for entries 0 to 11. The other languages use
                    // 45 for 0 to 4, 36 for 5 to 8 and 45 for 9 to 11.
                    if (i < 12)
                    {
                        languageTextMassiv[i].fontSize = 60;
                    }
                    shopText.fontSize = 30;
                }
                else
                {
                    if (i < 5)
                        languageTextMassiv[i].fontSize = 45;
                    if (i > 4 && i < 9)
                        languageTextMassiv[i].fontSize = 36;
                    if (i > 8 && i < 12)
                        languageTextMassiv[i].fontSize = 45;

                }
                // Reset to 1 on every pass so a line spacing set by a per-language method does not
                // carry over to the next language.
                languageTextMassiv[20].lineSpacing = 1;
                
                // Only the non-14 branch advances key, so the enum stays one ahead of i - 1 after
                // index 14.
                key++;
            }
        }
        #endregion

        scoreText.fontSize = 35;

        worldPriceText.text = LanguageManager.instance.GetWord("WorldPrice") + ":" + "\n" + worldPrice.ToString() + "  ";
        yesForStartStudy.text = LanguageManager.instance.GetWord("Yes");

        // The Arabic label is shaped once here. Update then writes only the number into
        // arabicScore.
        if (PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
        {
            scoreText.text = LanguageManager.instance.GetWord("Score") + ":\n0";
        }
        else
        {
            arabicScore.gameObject.SetActive(true);
            scoreText.text =   LanguageManager.instance.GetWord("Score") + "\n";
            scoreText.text = ArabicFixer.Fix(scoreText.text);
            scoreText.fontSize = 60;
    }
        loadingText.text = LanguageManager.instance.GetWord("Loading"); 
        // The literal 7 matches the "7" GetDate returns when the promo window first opens.
        promoText.text = LanguageManager.instance.GetWord("PromoDown") + 7;
        shopText.text = LanguageManager.instance.GetWord("Shop");

        shopNameText.text = LanguageManager.instance.GetWord("Shop");

        // Shared defaults for values the per-language methods override, restored before each
        // dispatch.
        arrCopyright2.SetActive(false);
        jpCopyright2.SetActive(false);
        languageTextMassiv[21].fontSize = 26;
        languageTextMassiv[22].fontSize = 26;

        promoButtonText.fontSize = 20;
        // Uses the day count that DaysToOff last saved to prefs.
        promoButtonText.text = LanguageManager.instance.GetWord("PromoDown") + PlayerPrefs.GetInt("DaysToOff");

        languageTextMassiv[13].fontSize = 20;

        languageTextMassiv[9].horizontalOverflow = HorizontalWrapMode.Overflow;
        languageTextMassiv[9].verticalOverflow =   VerticalWrapMode.Truncate;

        languageTextMassiv[10].horizontalOverflow = HorizontalWrapMode.Wrap;
        languageTextMassiv[10].verticalOverflow = VerticalWrapMode.Truncate;
        languageTextMassiv[11].horizontalOverflow = HorizontalWrapMode.Wrap;
        languageTextMassiv[11].verticalOverflow = VerticalWrapMode.Truncate;
        languageTextMassiv[12].horizontalOverflow = HorizontalWrapMode.Wrap;
        languageTextMassiv[12].verticalOverflow = VerticalWrapMode.Truncate;

        languageTextMassiv[9].fontSize = 45;
        languageTextMassiv[10].fontSize = 45;
        languageTextMassiv[11].fontSize = 45;
        languageTextMassiv[12].fontSize = 60;

        yesForStartStudy.fontSize = 36;
        languageTextMassiv[26].fontSize = 36;
        languageTextMassiv[19].fontSize = 36;
        languageTextMassiv[27].fontSize = 36;
        languageTextMassiv[28].fontSize = 36;
        shopNameText.fontSize = 41;
        languageTextMassiv[13].alignment = TextAnchor.MiddleCenter;
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(430, 57);

        // EN, RU and the other listed languages each get their own layout adjustments after the
        // shared defaults above.
        switch (PlayerPrefs.GetInt("language"))
        {
            case (int)LanguageName.EN:
                ENLangFix();
                break;
            case (int)LanguageName.JP:
                JapanLangFix();
                break;
            case (int)LanguageName.ES: // Espan
                EspanLangFix();
                break;
            case (int)LanguageName.AR:
                ArabLangFix();
                break;
            case (int)LanguageName.KR:
                KorLangFix();
                break;
            case (int)LanguageName.FR:
                FranLangFix();
                break;
            case (int)LanguageName.PT: // Port
                PorLangFix();
                break;
            case (int)LanguageName.DE: // De
                DeLangFix();
                break;
            case (int)LanguageName.CNT: //CN_T
                CNTLangFix();
                break;
            case (int)LanguageName.CNS: // CN_S
                CNSLangFix();
                break;
            case (int)LanguageName.IT: // IT
                ItalLangFix();
                break;
            case (int)LanguageName.RU:
                RuLangFix();
                break;
        }
    }

    /// <summary>
    /// Spanish: smaller, left-aligned rate prompt, a literal tutorial question and a 400-wide text
    /// box.
    /// </summary>
    void EspanLangFix()
    {
        languageTextMassiv[18].fontSize = 39;
        languageTextMassiv[18].alignment = TextAnchor.MiddleLeft;
        languageTextMassiv[28].text = "¿Necesita\nentrenamiento?";
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 57);
    }

    void PorLangFix()
    {
        languageTextMassiv[21].fontSize = 24;
        languageTextMassiv[24].fontSize = 25;
    }

    void CNTLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 57);
        languageTextMassiv[15].fontSize = 40;
        languageTextMassiv[20].fontSize = 40;
        languageTextMassiv[23].fontSize = 40;
        languageTextMassiv[14].fontSize = 60;
        languageTextMassiv[17].fontSize = 60;
        languageTextMassiv[13].fontSize = 32;
        promoButtonText.fontSize = 31;
        worldPriceText.text = "星球\n價格:\n100  ";
        languageTextMassiv[22].fontSize = 45;
        languageTextMassiv[21].lineSpacing = 1.5f;
        languageTextMassiv[21].text = "版權 © 2018\nAlex Example";
        languageTextMassiv[18].fontSize = 60;
        languageTextMassiv[24].fontSize = 47;
        languageTextMassiv[25].fontSize = 65;
        languageTextMassiv[9].fontSize = 65;
        languageTextMassiv[10].fontSize = 65;
        languageTextMassiv[11].fontSize = 65;
        languageTextMassiv[12].fontSize = 100;
        yesForStartStudy.fontSize = 55;
        languageTextMassiv[26].fontSize = 55;
        languageTextMassiv[19].fontSize = 55;
        languageTextMassiv[27].fontSize = 65;
        languageTextMassiv[28].fontSize = 65;
        shopNameText.fontSize = 65;
    }

    /// <summary>
    /// Simplified Chinese: the same layout as the traditional variant, plus a size for entry 16.
    /// </summary>
    void CNSLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 57);
        languageTextMassiv[15].fontSize = 40;
        languageTextMassiv[20].fontSize = 40;
        languageTextMassiv[23].fontSize = 40;
        languageTextMassiv[14].fontSize = 60;
        languageTextMassiv[17].fontSize = 60;
        languageTextMassiv[13].fontSize = 32;
        languageTextMassiv[16].fontSize = 45;
        promoButtonText.fontSize = 31;
        worldPriceText.text = "世界\n价格:\n100  ";
        languageTextMassiv[22].fontSize = 45;
        languageTextMassiv[21].lineSpacing = 1.5f;
        languageTextMassiv[21].text = "版权 © 2018\nAlex Example";
        languageTextMassiv[18].fontSize = 60;
        languageTextMassiv[24].fontSize = 47;
        languageTextMassiv[25].fontSize = 65;
        languageTextMassiv[9].fontSize = 65;
        languageTextMassiv[10].fontSize = 65;
        languageTextMassiv[11].fontSize = 65;
        languageTextMassiv[12].fontSize = 100;
        yesForStartStudy.fontSize = 55;
        languageTextMassiv[26].fontSize = 55;
        languageTextMassiv[19].fontSize = 55;
        languageTextMassiv[27].fontSize = 65;
        languageTextMassiv[28].fontSize = 65;
        shopNameText.fontSize = 65;
    }

    /// <summary>
    /// Russian: a literal world-price label, a literal two-line rate prompt and a 400-wide text
    /// box.
    /// </summary>
    void RuLangFix()
    {
        worldPriceText.text = "Цена\nмира:\n100  ";
        languageTextMassiv[18].fontSize = 40;
        languageTextMassiv[18].text = "Понравилась игра?\nОцени её!";
        languageTextMassiv[24].fontSize = 30;
        languageTextMassiv[25].fontSize = 45;
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 57);
    }
    /// <summary>
    /// English: a literal two-line rate prompt and a 320-wide text box.
    /// </summary>
    void ENLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 57);
        languageTextMassiv[18].fontSize = 40;
        languageTextMassiv[18].text = "Like the game?\nRate it!";
    }

    /// <summary>
    /// Italian: smaller fonts and a literal two-line tutorial question.
    /// </summary>
    void ItalLangFix()
    {
        languageTextMassiv[15].fontSize = 27;
        languageTextMassiv[18].fontSize = 37;
        languageTextMassiv[24].fontSize = 29;
        languageTextMassiv[28].text = "Hai bisogno \ndi formazione?";
    }

    /// <summary>
    /// German: smaller fonts, a left-aligned rate prompt, a literal tutorial question and a
    /// 400-wide text box.
    /// </summary>
    void DeLangFix()
    {
        languageTextMassiv[15].fontSize = 29;
        languageTextMassiv[20].fontSize = 24;
        languageTextMassiv[23].fontSize = 29;
        languageTextMassiv[21].fontSize = 22;
        languageTextMassiv[18].fontSize = 31;
        languageTextMassiv[18].alignment = TextAnchor.MiddleLeft;
        languageTextMassiv[24].fontSize = 29;
        languageTextMassiv[25].fontSize = 50;
        languageTextMassiv[28].text = "Brauchen \nSie Training?";
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 57);
    }

    /// <summary>
    /// Arabic: every text in the array is shaped by ArabicFixer and set to size 50, then individual
    /// entries get literal lines, larger sizes, right alignment and overflowing wrap.
    /// </summary>
    void ArabLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 57);
        // Set before the shaping loop so the appended number is shaped along with the rest.
        languageTextMassiv[16].text = LanguageManager.instance.GetWord("PromoUp") + "100";
        // SetLanguage reloads each text from the dictionary before this runs, so every text is
        // shaped exactly once per call.
        for (int i = 0; i < languageTextMassiv.Length; i++)
        {
            languageTextMassiv[i].text = ArabicFixer.Fix(languageTextMassiv[i].text);
            languageTextMassiv[i].fontSize = 50;
        }
        loadingText.text = ArabicFixer.Fix(loadingText.text);
        loadingText.fontSize = 70;
        promoText.text = ArabicFixer.Fix(promoText.text);
        shopText.text = ArabicFixer.Fix(shopText.text);
        worldPriceText.text = ArabicFixer.Fix("سعر العالم:") + "\n" + "100";
        // The day count is placed before the shaped text, so it reads correctly in right-to-left
        // order.
        promoButtonText.text =PlayerPrefs.GetInt("DaysToOff") + ArabicFixer.Fix(promoButtonText.text);

        languageTextMassiv[13].alignment = TextAnchor.UpperCenter;

        arError1.text = ArabicFixer.Fix(arError1.text);
        arError2.text = ArabicFixer.Fix(arError2.text);

        languageTextMassiv[20].text = ArabicFixer.Fix("هل أنت بحاجة إلى") + "\n" + ArabicFixer.Fix("مزيد من النقود!");
        languageTextMassiv[20].fontSize = 38;
        languageTextMassiv[20].lineSpacing = 1.2f;

        languageTextMassiv[15].text = ArabicFixer.Fix("قطعة نقدية،")+ " 90" + "\n" + ArabicFixer.Fix("هدية لك!");
        languageTextMassiv[15].fontSize = 45;
        languageTextMassiv[16].text = ArabicFixer.Fix("قطعة نقدية وعالمين") + " 100"+ "\n" + ArabicFixer.Fix("بسعر عالم واحد!");
        languageTextMassiv[16].fontSize = 40;
        languageTextMassiv[16].alignment = TextAnchor.MiddleRight;
        languageTextMassiv[17].fontSize = 40;
        languageTextMassiv[17].alignment = TextAnchor.MiddleRight;
        languageTextMassiv[14].fontSize = 70;

        languageTextMassiv[24].fontSize = 65;
        languageTextMassiv[25].fontSize = 100;
        languageTextMassiv[25].alignment = TextAnchor.UpperCenter;

        languageTextMassiv[18].text = ArabicFixer.Fix("هل أعجبتك اللعبة؟") + "\n" + ArabicFixer.Fix("قم بتقييمها!");
        languageTextMassiv[18].alignment = TextAnchor.MiddleRight;
        languageTextMassiv[18].fontSize = 65;

        languageTextMassiv[21].text = ArabicFixer.Fix("حقوق النشر");
        languageTextMassiv[21].alignment = TextAnchor.UpperRight;

        shopText.fontSize = 45;
        promoButtonText.fontSize = 30;

        arrCopyright2.SetActive(true);
        #region
        // Menu entries 0 to 4 use 75 and entries 5 to 8 use 80, replacing the uniform 50 set
        // above.
        for (int i = 0; i < 5; i++)
        {
            languageTextMassiv[i].fontSize = 75;
        }

        for (int i = 5; i < 9; i++)
        {
            languageTextMassiv[i].fontSize = 80;
        }

        // Overflow on both axes replaces the wrap and truncate defaults that SetLanguage sets for
        // entries 9 to 12.
        languageTextMassiv[9].horizontalOverflow = HorizontalWrapMode.Overflow;
        languageTextMassiv[9].verticalOverflow = VerticalWrapMode.Overflow;
        languageTextMassiv[10].horizontalOverflow = HorizontalWrapMode.Overflow;
        languageTextMassiv[10].verticalOverflow = VerticalWrapMode.Overflow;
        languageTextMassiv[11].horizontalOverflow = HorizontalWrapMode.Overflow;
        languageTextMassiv[11].verticalOverflow = VerticalWrapMode.Overflow;
        languageTextMassiv[12].horizontalOverflow = HorizontalWrapMode.Overflow;
        languageTextMassiv[12].verticalOverflow = VerticalWrapMode.Overflow;
        #endregion
        languageTextMassiv[9].fontSize = 65;
        languageTextMassiv[10].fontSize = 65;
        languageTextMassiv[11].fontSize = 65;
        languageTextMassiv[12].fontSize = 120;
        #region
        yesForStartStudy.text = ArabicFixer.Fix(yesForStartStudy.text);
        yesForStartStudy.fontSize = 80;
        languageTextMassiv[28].fontSize = 95;
        languageTextMassiv[26].fontSize = 80;
        languageTextMassiv[19].fontSize = 80;
        languageTextMassiv[27].fontSize = 80;
        // During the tutorial the separate Arabic score number stays hidden.
        if (isStudy)
        {
            arabicScore.gameObject.SetActive(false);
        }
        shopNameText.text = ArabicFixer.Fix(shopNameText.text);
        shopNameText.fontSize = 80;
        #endregion
    }

    /// <summary>
    /// Japanese: a literal world-price label, literal rate prompt lines and smaller fonts for the
    /// offer texts.
    /// </summary>
    void JapanLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 57);
        worldPriceText.text = "ワールドの\n値段:\n100  ";
        languageTextMassiv[17].fontSize = 45;
        languageTextMassiv[17].alignment = TextAnchor.MiddleCenter;
        languageTextMassiv[14].fontSize = 45;
        languageTextMassiv[16].fontSize = 45;
        languageTextMassiv[16].lineSpacing = 1.3f;
        languageTextMassiv[15].lineSpacing = 1.4f;
        languageTextMassiv[13].fontSize = 26;
        languageTextMassiv[22].fontSize = 39;
        languageTextMassiv[21].fontSize = 34;
        languageTextMassiv[21].lineSpacing = 1.26f;
        // Appending is safe because SetLanguage rewrites entry 21 before each call, so the extra
        // line does not pile up.
        languageTextMassiv[21].text += "\n ";
        jpCopyright2.SetActive(true);
        languageTextMassiv[18].fontSize = 38;
        languageTextMassiv[18].text = "ゲームが気に入りましたか？\nゲームを評価してください！";

        languageTextMassiv[24].fontSize = 40;
        languageTextMassiv[25].fontSize = 59;

        yesForStartStudy.fontSize = 60;
        languageTextMassiv[26].fontSize = 60;
        languageTextMassiv[19].fontSize = 60;
        shopNameText.fontSize = 60;
    }

    void KorLangFix()
    {
        textBox.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 57); 
        languageTextMassiv[17].fontSize = 40;
        languageTextMassiv[17].alignment = TextAnchor.MiddleCenter;
        languageTextMassiv[16].fontSize = 40;
        languageTextMassiv[14].fontSize = 60;
        languageTextMassiv[13].fontSize = 30;
        promoButtonText.fontSize = 22;
        worldPriceText.text = "세계의\n 가격:\n100  ";
        languageTextMassiv[20].fontSize = 35;
        languageTextMassiv[20].lineSpacing = 1.3f;
        languageTextMassiv[23].fontSize = 30;
        languageTextMassiv[23].lineSpacing = 1.15f;
        languageTextMassiv[21].lineSpacing = 1.4f;
        languageTextMassiv[21].text = "저작권 © 2018\n Alex Example";
        languageTextMassiv[18].fontSize = 49;
        languageTextMassiv[18].text = "게임이 마음에 드셨나요?\n게임을 평가해!";
        languageTextMassiv[18].alignment = TextAnchor.MiddleLeft;
        languageTextMassiv[18].lineSpacing = 1.09f;

        languageTextMassiv[24].fontSize = 40;
        languageTextMassiv[25].fontSize = 69;

        yesForStartStudy.fontSize = 50;
        languageTextMassiv[26].fontSize = 50;
        languageTextMassiv[19].fontSize = 50;
        shopNameText.fontSize = 60;
    }
    /// <summary>
    /// French: only three font sizes are reduced.
    /// </summary>
    void FranLangFix()
    {
        languageTextMassiv[20].fontSize = 25;
        languageTextMassiv[15].fontSize = 30;
        languageTextMassiv[24].fontSize = 26;
    }

    /// <summary>
    /// Clearing isRestart makes the reloaded scene open on the menu.
    /// </summary>
    public void MainMenu()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        isRestart = false;
        SceneManager.LoadScene("SandBox");
    }

    /// <summary>
    /// Leaves the menu. On the very first game it shows the manual and keeps the player collider
    /// off until CloseManual runs.
    /// </summary>
    public void NewGame()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        menuWindow.SetActive(false);
        gameName.SetActive(false);
        versionText.gameObject.SetActive(false);
        Camera.GetComponent<CameraController>().enabled = true;
        // The "Manual" flag is saved before the window opens, so the manual appears only once per
        // install.
        if (PlayerPrefs.GetInt("Manual") != 1)
        {
            PlayerPrefs.SetInt("Manual", 1);
            manualWindow.SetActive(true);
            BG.SetActive(true);
        }
        else
        {            
            BG.SetActive(false);
            player.GetComponent<CircleCollider2D>().enabled = true;
            scoreText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Records today as the start of the 7-day promo and returns the day count to display.
    /// </summary>
    string GetDate()
    {
        DateTime dt = DateTime.Now;
     
        PlayerPrefs.SetInt("sevenDay", dt.Day);
        PlayerPrefs.SetInt("sevenMonth", dt.Month);
        PlayerPrefs.SetInt("sevenYear", dt.Year);
      
        return "7";
    }

    /// <summary>
    /// Counts the days until the promo ends, that is the stored start date plus 7. It tries 1 to 7
    /// days ahead and compares only the day of the month. For example, with an end date on the 17th
    /// and today the 12th, the 5th step matches and the result is 5. If no step matches, for
    /// example on the end day itself, the result is 0.
    /// </summary>
    int DaysToOff()
    {
        int daysCount=0; 
        DateTime dtNow = DateTime.Now;
        // Needs the three "seven" prefs to form a valid date, as GetDate writes them.
        DateTime dtfuture = new DateTime(PlayerPrefs.GetInt("sevenYear"), PlayerPrefs.GetInt("sevenMonth"), PlayerPrefs.GetInt("sevenDay"));
        dtfuture = dtfuture.AddDays(7);
        string compareInLoop = dtfuture.ToString("dd");

        DateTime seeSome = dtNow;    
        // Only the day number is compared, so the month and year of the end date do not affect the
        // result.
        for(int i = 1; i <8; i++)
        {
            dtNow = seeSome;
            dtNow = dtNow.AddDays(i);
            string msg = dtNow.ToString("dd");
            if (msg == compareInLoop)
            {
                daysCount = i;
                break;
            }
        }
        // Saved so SetLanguage can show the count without recomputing it.
        PlayerPrefs.SetInt("DaysToOff", daysCount);
        return daysCount;
    }

    /// <summary>
    /// Closing the window is what grants the 90 free coins. The "FreeCoins" flag stops
    /// OpenWorldsButton from showing the window again.
    /// </summary>
    public void CloseFreeCoinsWindow()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        freeCoinsWindow.SetActive(false);
        freeCoinsBG.SetActive(false);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") +90);
        coinsText.text = PlayerPrefs.GetInt("Coins").ToString();
        PlayerPrefs.SetInt("FreeCoins", 1);
    }
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Toggles between the options window and the menu, saving both volumes when leaving options.
    /// </summary>
    public void OptionsButton()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        if (optionsWindow.activeSelf)
        {
            PlayerPrefs.SetFloat("SoundVolume", SoundVolume);
            PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
            optionsWindow.SetActive(false);
            menuWindow.SetActive(true);
        }
        else
        {
            optionsWindow.SetActive(true);
            menuWindow.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles between the language window and the options window.
    /// </summary>
    public void LanguageWindow()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        if (languageWindow.activeSelf)
        {
            languageWindow.SetActive(false);
            optionsWindow.SetActive(true);
        }
        else
        {
            languageWindow.SetActive(true);
            optionsWindow.SetActive(false);
        }
    }

    /// <summary>
    /// Starts play after the manual by enabling the player collider and the score.
    /// </summary>
    public void CloseManual()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        manualWindow.SetActive(false);
        BG.SetActive(false);
        player.GetComponent<CircleCollider2D>().enabled = true;
        scoreText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Delay in seconds before waitTime resets the bonus count and may start the score drain.
    /// </summary>
    public float waitingTime;
    /// <summary>
    /// Set true by code outside this class to stop minusScore; startWaitTime clears it.
    /// </summary>
    [HideInInspector]
    public static bool stopMinus;
    /// <summary>
    /// Set once per scene by Update when the second ball appears.
    /// </summary>
    bool checkSecondBall;

    [SerializeField]
    private Text shopText;

    public int jumpCount;

    //================================================================
    //SOUND
    [Space]
    public Slider soundSlider;
    public Slider musicSlider;
    public Text soundSliderText;
    public Text musicSliderText;
    //E N D ==============================
    [SerializeField]
    private float soundVolume;
    [SerializeField]
    private float musicVolume;

    /// <summary>
    /// The setter writes the field and the audio manager in one step, so both always agree.
    /// </summary>
    public float SoundVolume
    {
        get { return soundVolume; }
        set
        {
            Managers.Audio.SoundVolume = soundVolume = value;
        }
    }
    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            Managers.Audio.MusicVolume = musicVolume = value;
        }
    }
    //========================================      
    [Space]
    public float bonusTime;
    /// <summary>
    /// True while scoreMultiplyIE runs, which keeps Update from starting it twice.
    /// </summary>
    [HideInInspector]
    public bool needScoreMultiply = false;
    /// <summary>
    /// Static count that Update compares with 4 to start the x2 bonus; waitTime and scoreMultiplyIE
    /// reset it.
    /// </summary>
    public static int countScoreMultiply = 0;
    /// <summary>
    /// Set to 0, 1, 2 or 3 in Start; static so it can be read without the instance.
    /// </summary>
    public static int takeBetween = 0;


    /// <summary>
    /// Counts finished waitTime coroutines since Start reset it, so only the first one starts the
    /// drain.
    /// </summary>
    public static int countCoroutine=0;
    private bool need50 = false;
    private bool needLightCheck =false;

    /// <summary>
    /// Allocated in Start and filled by CloudsActivator only on world 5.
    /// </summary>
    CloudMover[] cloudMovers;

    /// <summary>
    /// Counts CloudsNewPosition calls in this scene and controls when clouds change colour.
    /// </summary>
    int moveCheck = 0;

    /// <summary>
    /// After waitingTime seconds it clears the bonus count. Only the completion that brings
    /// countCoroutine to exactly 1 starts minusScore, unless other code resets the counter, so
    /// overlapping calls cannot start parallel drains.
    /// </summary>
    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(waitingTime);
        countScoreMultiply = 0;
        countCoroutine++;
        if(!stopMinus&&!gameOver&&countCoroutine==1)
        {
            StartCoroutine(minusScore());
        }
    }


    /// <summary>
    /// Read-only for callers, because the setter ignores any value.
    /// </summary>
    public int MoveCheck
    {
        get
        {
            return moveCheck;
        }

        private set
        {
        }
    }

    [Space]
    [Header("==== For PlatformMover.cs")]
    public int minPlatformSpeed;
    public int maxPlatformSpeed;

    /// <summary>
    /// Range only limits the inspector slider; code can still assign values outside it.
    /// </summary>
    [Space]
    [Header("==== For BGMover.cs")]
    [Range(50, 60)]
    public int positionNearBetween;

    [Space]
    [Header("==== For GreenBallsMover.cs")]
    public int greenBallSpeed;
    public float minimumBallX;
    public float maximumBallX;

    /// <summary>
    /// Update adds 3 to this value once when the second ball appears, which can take it above the
    /// inspector range.
    /// </summary>
    [Space]
    [Header("==== For GreenBallVerticalMover.cs")]
    [Range(3, 7)]
    public int verticalSpeed;
    [Range(10, 15)]
    public int heighOfFly;


    [Space]
    [Header("==== Between #1")]
    public int B1_Speed;
    /// <summary>
    /// Filled by moveCoordinateBGB1 in clockwise order; Start allocates four entries.
    /// </summary>
    [HideInInspector]
    public Vector2[] BGB_MoveCoordinate;


    [Space]
    [Header("==== Between #2")]
    public int B2_Speed;

    [Space]
    [Header("==== Between #3")]
    public int B3_Speed;

    [Space]
    [Header("==== Between #4")]
    public int B4_Speed;


    [Space]
    [Header("==== Other")]
    //==========================Variables===========================
    [SerializeField]
    private Text versionText;

    /// <summary>
    /// Play time loaded from prefs in Start; Update adds the scene's elapsed time to it.
    /// </summary>
    private float timeToRate;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text gameOverText;
    [SerializeField]
    private Button restartButton;
    [SerializeField]
    private Button exitButton;
    [SerializeField]
    private Button coinsButton;

    /// <summary>
    /// Last score written to the score text; Update redraws only when playerScore differs.
    /// </summary>
    private int tempPlayerScore;

    //=======================Add's===================

    public static int playerScore;
    /// <summary>
    /// Static so other scripts can read it; Start resets it for each new run.
    /// </summary>
    public static bool gameOver;

    /// <summary>
    /// Clears stopMinus before the wait, so a drain started afterwards can keep running.
    /// </summary>
    public void startWaitTime()
    {
        stopMinus = false;
        StartCoroutine(waitTime());
    }

    /// <summary>
    /// Takes 1 point, or 3 once the second ball is in play, every 0.3 seconds, never going below 0.
    /// For example, a score of 10 with the second ball goes 7, 4, 1, 0. It stops when the game ends
    /// or stopMinus is set.
    /// </summary>
    IEnumerator minusScore()
    {
        if (!checkSecondBall)
        {
            playerScore--;
        }
        else
        {
            playerScore -= 3;
        }
        
        if (playerScore<0)
        {
            playerScore = 0;
        }

        // The next step is started as a new coroutine after the delay, so setting stopMinus or
        // gameOver ends the chain within 0.3 seconds.
        yield return new WaitForSeconds(0.3f);
        if (!gameOver && !stopMinus)
        {
            StartCoroutine(minusScore());
        }
    }

    /// <summary>
    /// Doubles scoring for bonusTime seconds, then resets the multiplier and the count and allows
    /// the next bonus.
    /// </summary>
    IEnumerator scoreMultiplyIE()
    {
        scoreMultiply = 2;
        yield return new WaitForSeconds(bonusTime);
        scoreMultiply = 1;
        countScoreMultiply = 0;
        needScoreMultiply = false;
    }

    /// <summary>
    /// Toggles between the worlds window and the menu. Opening it rebuilds the buttons for the
    /// current page and offers the free coins until they are claimed.
    /// </summary>
    public void OpenWorldsButton()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        if (worldsWindow.activeSelf)
        {
            versionText.gameObject.SetActive(true);
            worldsWindow.SetActive(false);
            menuWindow.SetActive(true);
        }
        else
        {
            versionText.gameObject.SetActive(false);
            worldsWindow.SetActive(true);
            menuWindow.SetActive(false);

            ButtonsConfiguration();
            // The window reappears on every opening until CloseFreeCoinsWindow sets the flag.
            if (PlayerPrefs.GetInt("FreeCoins")!=1)
            {
                freeCoinsWindow.SetActive(true);
                freeCoinsBG.SetActive(true);
            } 
        }
    }

    /// <summary>
    /// Switches the world buttons between coin worlds and paid worlds, updates the header objects
    /// and the shop button sprite, then shows page 1 of the new catalogue.
    /// </summary>
    public void OpenAndCloseShop()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);

        // Each call flips the mode, so callers such as ClosePromo and PromoCheck rely on the
        // current mode to end up in the intended view.
        isShopWorlds = !isShopWorlds;

        if (!isShopWorlds)
        {
            shopText.gameObject.SetActive(true);
            promoButton.SetActive(false);
            worldPriceText.gameObject.SetActive(true);
            totalCoinsImage.SetActive(true);
            shopNameObj.SetActive(false);
            shopButtonB.GetComponent<Image>().sprite = shopButtons[0];
        }
        else
        {           
            shopText.gameObject.SetActive(false);
            shopNameObj.SetActive(true);
            // Syncs store purchases before the catalogue is drawn, so restored worlds appear as
            // owned.
            NetworkPurchaseCheck(); 
            // The promo is offered only while the starter pack, world 2 and world 4 are all
            // unowned and 1 to 7 promo days remain.
            if (PlayerPrefs.GetInt("StarterPack") != 1 && 
                PlayerPrefs.GetInt("sworld"+2)!=1 &&
                PlayerPrefs.GetInt("sworld" + 4) != 1 &&
                DaysToOff() > 0 && DaysToOff() < 8)
            {
                // Arabic puts the number before the shaped text, so it reads correctly right to
                // left.
                if (PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
                {
                    promoButtonText.text = LanguageManager.instance.GetWord("PromoDown") + DaysToOff();
                }
                else
                {
                    
                    promoButtonText.text = DaysToOff() +  ArabicFixer.Fix(LanguageManager.instance.GetWord("PromoDown"));
                }
                promoButton.SetActive(true);
            }
            worldPriceText.gameObject.SetActive(false);
            totalCoinsImage.SetActive(false);
            shopButtonB.GetComponent<Image>().sprite = shopButtons[1];
        }

        // Clears both the coin and the paid animation bools for every button, so no state from the
        // previous mode remains before ChangeWorldList enables the right ones.
        for (int i = 0; i < listWorldButtons.Length; i++)
        {
            listWorldButtons[i].GetComponent<Animator>().SetBool("P" + (i + 1), false);
            listWorldButtons[i].GetComponent<Animator>().SetBool("PS" + (i + 1), false);
        }

        // Always lands on page 1, which also plays the menu click sound a second time.
        ChangeWorldList(1);
    }
    /// <summary>
    /// Turns off all button animators, redraws the page marked by the tab outlines and re-enables
    /// the animators for owned worlds. Any page other than 1, including page 3, is redrawn as page
    /// 2.
    /// </summary>
    private void ButtonsConfiguration()
    {
        for (int i = 0; i < listWorldButtons.Length; i++)
        {
            listWorldButtons[i].GetComponent<Animator>().enabled = false;
        }

        if (listActiveButtons[0].GetComponent<Outline>().enabled)
        {
            ListWorlds(1);
        }
        else
        {
            ListWorlds(2);
        }

        ButtonsActivator();
    }

    /// <summary>
    /// Marks the chosen tab, sets the six buttons' sprites and labels for that page's worlds, then
    /// passes the page's first world index to LanguageWorldButtonFixer. Page 1 buttons are made
    /// clickable and page 2 buttons are not; page 3 leaves clickability as it was. Page 3 needs 18
    /// sprites in each image list.
    /// </summary>
    private void ListWorlds(int listNumber)
    {
        int i = 0;
        int minus = 0;
        switch (listNumber)
        {
            case 1:
                listActiveButtons[0].GetComponent<Outline>().enabled = true;
                listActiveButtons[1].GetComponent<Outline>().enabled = false;
                listActiveButtons[2].GetComponent<Outline>().enabled = false;

                // Labels are set here for every language except JP and AR; those two are labelled
                // only by LanguageWorldButtonFixer.
                for (int j = 0; j < 6; j++)
                {
                    if (PlayerPrefs.GetInt("language") !=(int)LanguageName.JP &&
                        PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
                    {
                        listWorldText[j].text = LanguageManager.instance.GetWord("World") + "\n" + (j + 1);
                    }
                    if (!isShopWorlds)
                    {
                        listWorldButtons[j].GetComponent<Image>().sprite = listWorldImagesFree[j];
                    }
                    else
                    {
                        listWorldButtons[j].GetComponent<Image>().sprite = listWorldImagesShop[j];
                    }
                    listWorldButtons[j].GetComponent<Button>().interactable = true;
                }
                i = 0;
                break;
            case 2:
                listActiveButtons[0].GetComponent<Outline>().enabled = false;
                listActiveButtons[1].GetComponent<Outline>().enabled = true;
                listActiveButtons[2].GetComponent<Outline>().enabled = false;
                for (int j = 6; j < 12; j++)
                {
                    if (PlayerPrefs.GetInt("language") != (int)LanguageName.JP &&
                        PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
                    {
                        listWorldText[j - 6].text = LanguageManager.instance.GetWord("World") + "\n" + (j + 1);
                    }
                    if (!isShopWorlds)
                    {
                        listWorldButtons[j - 6].GetComponent<Image>().sprite = listWorldImagesFree[j];
                    }
                    else
                    {
                        listWorldButtons[j - 6].GetComponent<Image>().sprite = listWorldImagesShop[j];
                    }
                    listWorldButtons[j - 6].GetComponent<Button>().interactable = false;
                }
                i = 6;
                minus = 6;

                break;
            case 3:
                listActiveButtons[0].GetComponent<Outline>().enabled = false;
                listActiveButtons[1].GetComponent<Outline>().enabled = false;
                listActiveButtons[2].GetComponent<Outline>().enabled = true;
                for (int j = 12; j < 18; j++)
                {
                    if (PlayerPrefs.GetInt("language") != (int)LanguageName.JP && 
                        PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
                    {
                        listWorldText[j - 12].text = LanguageManager.instance.GetWord("World") + "\n" + (j + 1);
                    }
                    if (!isShopWorlds)
                    {
                        listWorldButtons[j - 12].GetComponent<Image>().sprite = listWorldImagesFree[j];
                    }
                    else
                    {
                        listWorldButtons[j - 12].GetComponent<Image>().sprite = listWorldImagesShop[j];
                    }
                }
                i = 12;
                minus = 12;
                break;
        }
        // i is the number of the page's first world minus one, and minus is the offset that turns
        // it into a button index.
        LanguageWorldButtonFixer(i,minus);
    }

    /// <summary>
    /// Writes the language-specific world labels over those from ListWorlds. For page 2 (i = 6,
    /// minus = 6), buttons 0 to 5 get worlds 7 to 12. Languages with no case keep the ListWorlds
    /// label.
    /// </summary>
    private void LanguageWorldButtonFixer(int i, int minus)
    {
        // Loops until every label on the page is written, so the count follows
        // listWorldText.Length.
        for (; listWorldText.Length > i - minus; i++)
        {
            switch (PlayerPrefs.GetInt("language")) // language world fix
            {
                case (int)LanguageName.JP:
                    listWorldText[i - minus].text = (i + 1) + "\n" + LanguageManager.instance.GetWord("World");
                    break;
                case (int)LanguageName.AR:
                    listWorldText[i - minus].text = (i + 1) + ArabicFixer.Fix("العالم رقم");
                    listWorldText[i - minus].fontSize = 36;
                    break;
                case (int)LanguageName.ES:
                    listWorldText[i - minus].text = LanguageManager.instance.GetWord("World") + (i + 1);
                    break;
                case (int)LanguageName.FR:
                    listWorldText[i - minus].fontSize = 29;
                    listWorldText[i - minus].text = LanguageManager.instance.GetWord("World") + (i + 1);
                    break;
                case (int)LanguageName.PT:
                    listWorldText[i - minus].text = LanguageManager.instance.GetWord("World") + (i + 1);
                    break;
                case (int)LanguageName.DE:
                    listWorldText[i - minus].fontSize = 30;
                    listWorldText[i - minus].text = LanguageManager.instance.GetWord("World") + (i + 1);
                    break;
                case (int)LanguageName.CNT:
                    listWorldText[i - minus].text = "星球\n№" + (i + 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Enables the unlock animation on buttons of owned worlds, but only while page 1 is shown.
    /// Coin mode treats world 1 as always owned and checks "Access"+n for the rest; paid mode
    /// checks "sworld"+n. Every branch sets the same opaque white, so only the animator state shows
    /// ownership.
    /// </summary>
    private void ButtonsActivator()
    {
        if (!isShopWorlds)
        {
            for (int j = 0; j < listWorldButtons.Length; j++)
            {
                // World 1 is animated without a prefs check, because BuyFreeAndShop never sells
                // it.
                if (listActiveButtons[0].GetComponent<Outline>().enabled && j == 0)
                {
                    listWorldButtons[0].GetComponent<Animator>().enabled = true;
                    listWorldButtons[0].GetComponent<Animator>().SetBool("P" + (1), true);
                    listWorldButtons[0].GetComponent<Image>().color =
                        new Color32(255, 255, 255, 255);
                }
                else if (listActiveButtons[0].GetComponent<Outline>().enabled && PlayerPrefs.GetInt("Access" + (j + 1)) == 1)
                {
                    // The button object is switched off and on before its animator is enabled and
                    // its bool set.
                    listWorldButtons[j].gameObject.SetActive(false);
                    listWorldButtons[j].gameObject.SetActive(true);

                    listWorldButtons[j].GetComponent<Animator>().enabled = true;
                    listWorldButtons[j].GetComponent<Animator>().SetBool("P" + (j + 1), true);
                    listWorldButtons[j].GetComponent<Image>().color =
                        new Color32(255, 255, 255, 255);
                }
                else
                {
                    // Unowned worlds, and every button on pages 2 and 3, keep their animator off.
                    listWorldButtons[j].GetComponent<Animator>().enabled = false;

                    if (listActiveButtons[0].GetComponent<Outline>().enabled)
                    {
                        listWorldButtons[j].GetComponent<Image>().color =
                            new Color32(255, 255, 255, 255);
                    }
                    else
                    {
                        listWorldButtons[j].GetComponent<Image>().color =
                            new Color32(255, 255, 255, 255);
                    }
                }
            }
        }
        else
        {
            // Paid mode uses the "PS" bools that OpenAndCloseShop clears when the mode changes.
            for (int j = 0; j < listWorldButtons.Length; j++)
            {
                if (listActiveButtons[0].GetComponent<Outline>().enabled && PlayerPrefs.GetInt("sworld" + (j + 1)) == 1)
                {
                    listWorldButtons[j].GetComponent<Animator>().enabled = true;
                    listWorldButtons[j].GetComponent<Animator>().SetBool("PS" + (j + 1), true);
                    listWorldButtons[j].GetComponent<Image>().color =
                        new Color32(255, 255, 255, 255);
                }
                else if (listActiveButtons[0].GetComponent<Outline>().enabled)
                {
                    listWorldButtons[j].GetComponent<Image>().color =
                        new Color32(255, 255, 255, 255);
                }
                else
                {
                    listWorldButtons[j].GetComponent<Image>().color =
                        new Color32(255, 255, 255, 255);
                }
            }
        }
    }


    /// <summary>
    /// Page tab handler. Animators are switched off first so that ButtonsActivator, which runs
    /// after the page is drawn, turns them back on only for owned worlds.
    /// </summary>
    public void ChangeWorldList(int listNumber)
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);

        for (int i = 0; i < listWorldButtons.Length; i++)
        {
            listWorldButtons[i].GetComponent<Animator>().enabled = false;
        }

        ListWorlds(listNumber);

        ButtonsActivator();
    }

    /// <summary>
    /// Asks for product 12 only when signed in. Otherwise it closes the promo, which shows the
    /// sign-in error image while the starter pack is not owned.
    /// </summary>
    public void BuyStarterPack()
    {
        if (Social.localUser.authenticated)
        {
            currentButtonNumber = 12;
            _PurchaseManager.BuyNonConsumable(12);
        }
        else
        {
            ClosePromo();
        }
    }
    /// <summary>
    /// In coin mode it selects an owned world, buys one for worldPrice coins, or shows the coins
    /// error. In paid mode it starts a store purchase for an unowned world or selects an owned one.
    /// Selecting writes the world number to all theme keys and reloads, so AnimatorActivation
    /// applies it in the next Start.
    /// </summary>
    public void BuyFreeAndShop(int buttonNumber)
    {
        #region FreeWorld part
        if (!isShopWorlds)
        {
            // World 1 never has an "Access1" key set here, so clicking it is handled by this test
            // only if that key is set somewhere else.
            if (PlayerPrefs.GetInt("Access" + buttonNumber) == 1)
            {
                PlayerPrefs.SetInt("isShopWorld", 0);
                StartCoroutine(startScreen());
                PlayerPrefs.SetInt("myWorld", buttonNumber);
                PlayerPrefs.SetInt("platformWorld", buttonNumber);
                PlayerPrefs.SetInt("torchWorld", buttonNumber);
                PlayerPrefs.SetInt("greenballWorld", buttonNumber);
                PlayerPrefs.SetInt("playerWorld", buttonNumber);
                numberActiveWorld = PlayerPrefs.GetInt("myWorld");
                SceneManager.LoadScene("SandBox");
            }
            else if (PlayerPrefs.GetInt("Coins") >= worldPrice && buttonNumber != 1)
            {
                // Achievement 08 is reported on the first coin purchase only.
                if(PlayerPrefs.GetInt("ACHV_08") != 1)
                {
                    PlayerPrefs.SetInt("ACHV_08", 1);
                    GetTheAchiv(achiv08);
                }


                // For example, with worldPrice 100 and 250 coins, 150 are left and the world is
                // flagged as unlocked.
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - worldPrice);
                PlayerPrefs.SetInt("Access" + buttonNumber, 1);
                coinsText.text = PlayerPrefs.GetInt("Coins").ToString();
                
                ButtonsActivator();
                ExplosionActivationAndMove(buttonNumber);
                Managers.Audio.PlaySound(Resources.Load("SFX/Buy") as AudioClip);
            }
            else
            {
                // Skipped while the error is already visible, so overlapping coroutines cannot
                // hide it early.
                if (!coinsError.activeSelf)
                {
                    StartCoroutine(NeedMoreCoins());
                }
            }
        }
        #endregion
        #region ShopWorld part
        else
        {
            // The purchase result arrives later through PurchaseManager_OnPurchaseNonConsumable,
            // which reads currentButtonNumber.
            if (PlayerPrefs.GetInt("sworld" + buttonNumber) != 1)
            {
                currentButtonNumber = buttonNumber;
                // Products are requested by zero-based index, so button 3 asks for product 2.
                _PurchaseManager.BuyNonConsumable(buttonNumber-1);
            }
            else
            {
                // Paid worlds set "isShopWorld" to 1, which makes AnimatorActivation use the
                // S-prefixed bools after the reload.
                PlayerPrefs.SetInt("isShopWorld", 1);
                StartCoroutine(startScreen());
                PlayerPrefs.SetInt("myWorld", buttonNumber);
                PlayerPrefs.SetInt("platformWorld", buttonNumber);
                PlayerPrefs.SetInt("torchWorld", buttonNumber);
                PlayerPrefs.SetInt("greenballWorld", buttonNumber);
                PlayerPrefs.SetInt("playerWorld", buttonNumber);
                numberActiveWorld = PlayerPrefs.GetInt("myWorld");
                SceneManager.LoadScene("SandBox");
            }
        }
        #endregion
    }

    /// <summary>
    /// Shows the not-enough-coins message for 1.5 seconds.
    /// </summary>
    IEnumerator NeedMoreCoins()
    {
        coinsError.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        coinsError.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the sign-in error for 1.5 seconds, using the Arabic variant when Arabic is the active
    /// language.
    /// </summary>
    IEnumerator LogErrorImage()
    {
        if (PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
        {
            logError.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            logError.gameObject.SetActive(false);
        } else
        {
            arButton.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            arButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the leaderboard, signing in first if needed.
    /// </summary>
    public void RecordsButton()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard);
        }
        else
        {
            // The leaderboard is requested in the callback whether sign-in succeeded or not.
            Social.localUser.Authenticate(success =>
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard);
                return;
            });
        }
    }

    /// <summary>
    /// Reusable explosion objects. ExplosionActivationAndMove takes the first inactive one.
    /// </summary>
    [SerializeField]
    private GameObject[] explosionPool;
    /// <summary>
    /// Index 0 is the shop button sprite shown in coin mode, index 1 the sprite shown in paid mode.
    /// </summary>
    [SerializeField]
    private Sprite[] shopButtons;

    /// <summary>
    /// Moves the first inactive explosion to the 1-based button and activates it. If every
    /// explosion is active, nothing plays.
    /// </summary>
    private void ExplosionActivationAndMove(int buttonNumber)
    {
        for (int i = 0; i < explosionPool.Length; i++)
        {
            if (!explosionPool[i].activeSelf)
            {
                explosionPool[i].transform.position = listWorldButtons[buttonNumber - 1].transform.position;
                explosionPool[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the achievements screen, signing in first if needed. The callback opens it even when
    /// sign-in fails.
    /// </summary>
    public void AchivmentButton()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(success =>
            {
                Social.ShowAchievementsUI();
                return;
            });
        }
    }

    /// <summary>
    /// Syncs store purchases, then shows the promo window the first time and starts its 7-day
    /// countdown. Later calls go straight to the shop toggle.
    /// </summary>
    public void PromoCheck()
    {
        NetworkPurchaseCheck();
        // The starter pack grant also sets "Promo", so buyers never see this window.
        if (PlayerPrefs.GetInt("Promo")!=1)
        {
            Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
            worldsWindow.SetActive(false);
            promoWindow.SetActive(true);
            if (PlayerPrefs.GetInt("language") != (int)LanguageName.AR)
            {
                promoText.text = LanguageManager.instance.GetWord("PromoDown") + GetDate();
            } else
            {
                promoText.text = GetDate() + LanguageManager.instance.GetWord("PromoDown");
            }
            PlayerPrefs.SetInt("Promo", 1);
        } else
        {
            OpenAndCloseShop();
        }
    }

    /// <summary>
    /// Closes the promo, reopens the worlds window and toggles the shop view. If the starter pack
    /// is still unowned it also shows the sign-in error image, which is why BuyStarterPack calls
    /// this when the user is signed out.
    /// </summary>
    public void ClosePromo()
    {
        Managers.Audio.PlaySound(Resources.Load("SFX/MenuClick") as AudioClip);
        if (promoWindow.activeSelf)
        {
            promoWindow.SetActive(false);
        }
        worldsWindow.SetActive(true);
        // Coming from the promo, the mode is coin worlds, so this flip opens the paid catalogue.
        OpenAndCloseShop();
        if (PlayerPrefs.GetInt("StarterPack") != 1)
        {
            StartCoroutine(LogErrorImage());
        }
    }
}
