/*
 * Drives the main menu through Play's scripted input lines and checks the windows, saved
 * PlayerPrefs, texts and printed screen lines each action leaves behind. Every test starts from
 * InMenu, which wipes saved prefs and relaunches the host under a given UI culture, so no test
 * sees another's saved values. Private or static fields of GameController and PurchaseManager are
 * reached through reflection where a test must set or read them. String assertions depend on the
 * host's screen log format: "[Name] text" lines for UI texts, and "sound:", "achievement",
 * "store:" and "open URL:" lines for side effects.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using ArabicSupport;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads GameController.Instance on every access, so after a relaunch or scene load it gives
    /// the new controller rather than one captured earlier.
    /// </summary>
    private static GameController Game { get { return Play.Game; } }

    /// <summary>
    /// Prefs are deleted, so the culture picks the first-launch language; the short wait lets
    /// start-up finish before the first input line.
    /// </summary>
    private static void InMenu(string culture = "en-US")
    {
        Play.Fresh(culture);
        Play.Do("wait 0.1");
    }

    [Fact]
    public void OptionsSetSavesAndShowsTheVolumesAndEscapeClosesEachWindow()
    {
        InMenu();
        // Play.Do joins the screen printed before the first line with the screen after each line,
        // so screens holds the slider texts after every step.
        string screens = Play.Do("OptionsButton", "SoundVolume 0.05", "MusicVolume 0.7");

        // The test expects the sound value 0.05 to be applied and shown as 0 while PlayerPrefs
        // keeps the raw 0.05; the music value 0.7 passes through unchanged everywhere.
        Assert.Contains("[SoundSliderText] 0\n", screens);
        Assert.Contains("[MusicSliderText] 0.7\n", screens);
        Assert.Equal(0, Managers.Audio.SoundVolume);
        Assert.Equal(0.7f, Managers.Audio.MusicVolume);
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("MusicVolume"));

        // Escape closes only the top window and goes back one level: options to menu, language to
        // options, worlds to menu.
        Play.Do("escape");
        Assert.False(Game.optionsWindow.activeSelf);
        Assert.True(Game.menuWindow.activeSelf);
        Play.Do("OptionsButton", "LanguageWindow", "escape");
        Assert.False(Game.languageWindow.activeSelf);
        Assert.True(Game.optionsWindow.activeSelf);
        Play.Do("escape", "OpenWorldsButton", "escape");
        Assert.False(Game.worldsWindow.activeSelf);
        Assert.True(Game.menuWindow.activeSelf);
    }

    [Fact]
    public void EachLanguageButtonResetsTheTextsInThatLanguageWithItsFixes()
    {
        InMenu();
        // The saved "language" int equals the index in this array, so the order matters: EN is 0,
        // AR is 10, KR is 11.
        string[] codes = { "EN", "RU", "JP", "ES", "PT", "DE", "CNT", "CNS", "IT", "FR", "AR", "KR" };
        for (int i = 0; i < codes.Length; i++)
        {
            Play.Do("OptionsButton", "LanguageWindow", "LanguageButton " + codes[i]);
            string word = LanguageManager.instance.GetWord("NewGame");
            Assert.Equal(i, PlayerPrefs.GetInt("language"));
            // Arabic text is shown after ArabicFixer.Fix and every other language as GetWord
            // returns it; languageTextMassiv[0] is the NewGame label.
            Assert.Equal(codes[i] == "AR" ? ArabicFixer.Fix(word) : word, Game.languageTextMassiv[0].text);
            Assert.True(Game.optionsWindow.activeSelf);
            Play.Do("OptionsButton");
        }

        // The last loop pass chose KR, so this switches from KR to RU.
        Play.Do("LanguageButton RU");
        // The world price text is expected to end with two spaces after the price of 100.
        Assert.Equal("Цена\nмира:\n100  ", Game.worldPriceText.text);
        Assert.Equal("Понравилась игра?\nОцени её!", Game.languageTextMassiv[18].text);
        // scoreText is private and read by reflection; Arabic also turns on the separate
        // arabicScore text and the arrCopyright2 object.
        Play.Do("LanguageDebug AR");
        Assert.Equal(ArabicFixer.Fix(LanguageManager.instance.GetWord("Score") + "\n"), ((Text)typeof(GameController).GetField("scoreText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game)).text);
        Assert.True(Game.arabicScore.gameObject.activeSelf);
        Assert.True(Game.arrCopyright2.activeSelf);

        // An unknown code prints the warning and leaves the saved language at 10, the AR index set
        // by the previous line.
        string screens = Play.Do("LanguageDebug XX");
        Assert.Contains("warning: Language button is incorrected!", screens);
        Assert.Equal(10, PlayerPrefs.GetInt("language"));
    }

    [Fact]
    public void WorldsGiveTheGiftOnceBuyWithCoinsAndLoadTheChosenWorld()
    {
        InMenu();
        // On a fresh launch the first visit to the worlds window opens the free coins window.
        Play.Do("OpenWorldsButton");
        Assert.True(Game.freeCoinsWindow.activeSelf);
        // The window does not come back on later visits, and the gift leaves 90 coins.
        Play.Do("CloseFreeCoinsWindow", "OpenWorldsButton", "OpenWorldsButton");
        Assert.False(Game.freeCoinsWindow.activeSelf);
        Assert.Equal(90, PlayerPrefs.GetInt("Coins"));

        // With 90 coins world 2 can't be bought, since its price is 100 (150 minus 100 leaves 50
        // below); CoinsError shows and is gone after 1.5 seconds.
        Play.Do("BuyFreeAndShop 2");
        Assert.True(GameObject.Find("CoinsError") != null);
        Assert.Equal(0, PlayerPrefs.GetInt("Access2"));
        Play.Do("wait 1.5");
        Assert.Null(GameObject.Find("CoinsError"));

        PlayerPrefs.SetInt("Coins", 150);
        string screens = Play.Do("BuyFreeAndShop 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Access2"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("50", Game.coinsText.text);
        Assert.Contains("sound: Buy", screens);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_08_ID", screens);
        // listWorldButtons is indexed by world number minus one, so world 2's button is [1]; the
        // explosion effect is placed on it.
        Assert.Equal(Game.listWorldButtons[1].transform.position, GameObject.Find("Explosion0").transform.position);
        Assert.True(Game.listWorldButtons[1].GetComponent<Animator>().GetBool("P2"));

        // Pages hold six worlds: page n starts at world 6(n-1)+1, so page 3 starts at 13 and page
        // 2 at 7.
        Play.Do("ChangeWorldList 3");
        Assert.Equal("World\n13", Game.listWorldText[0].text);
        Assert.Equal("world13", Game.listWorldButtons[0].GetComponent<Image>().sprite.name);
        Play.Do("ChangeWorldList 2");
        Assert.Equal("World\n7", Game.listWorldText[0].text);
        // World 7 is not bought, so its button is not interactable.
        Assert.False(Game.listWorldButtons[0].GetComponent<Button>().interactable);

        // Pressing a bought world saves it as myWorld and sets that world's flags on the platforms
        // (PL2) and player (P2).
        Play.Do("ChangeWorldList 1", "BuyFreeAndShop 2", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("myWorld"));
        Assert.True(LevelGenerator.Instance.platforms[0].GetComponent<Animator>().GetBool("PL2"));
        Assert.True(Game.player.GetComponent<Animator>().GetBool("P2"));
    }

    [Fact]
    public void TheShopAsksTheStoreWhichAnswersUnpaidSoNothingIsGranted()
    {
        InMenu();
        // On a fresh launch PromoCheck opens the promo window with a seven-day offer.
        string screens = Play.Do("OpenWorldsButton", "CloseFreeCoinsWindow", "PromoCheck");
        Assert.True(Game.promoWindow.activeSelf);
        Assert.Equal("Offer ends in days: 7", Game.promoText.text);

        // The test store answers every purchase as unpaid, so neither sworld3 nor the starter pack
        // is granted and the coins stay at the gift's 90.
        screens = Play.Do("ClosePromo", "BuyFreeAndShop 3", "BuyStarterPack");
        Assert.True(Game.shopNameObj.activeSelf);
        Assert.Equal("Offer ends in days: 7", Game.promoButtonText.text);
        Assert.Contains("store: purchase of sworld3 asked; answer: unpaid", screens);
        Assert.Contains("store: purchase of ad asked; answer: unpaid", screens);
        Assert.Equal(0, PlayerPrefs.GetInt("sworld3"));
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
        Assert.Equal(90, PlayerPrefs.GetInt("Coins"));

        // A second PromoCheck is expected to leave the promo window closed and hide shopNameObj.
        Play.Do("PromoCheck");
        Assert.False(Game.promoWindow.activeSelf);
        Assert.False(Game.shopNameObj.activeSelf);
    }

    /// <summary>
    /// Calls ProcessPurchase directly with a non-consumable product of the given id, as if the
    /// store had reported the purchase complete.
    /// </summary>
    private static void Bought(string id)
    {
        Object.FindObjectOfType<PurchaseManager>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.NonConsumable))));
    }

    [Fact]
    public void ACompletedPurchaseUnlocksTheShopWorldOrGivesTheStarterPackOnce()
    {
        InMenu();
        // Goes through a restart and back to the main menu before opening the shop page, so the
        // purchase below is processed in a menu reached after a reload.
        Play.Do("restartLevel", "wait 0.1", "MainMenu", "wait 0.1", "OpenWorldsButton", "PromoCheck", "ClosePromo", "BuyFreeAndShop 3");
        Bought("sworld3");
        // The wait lets the grant's sound and achievement show; shop world 3's button is
        // listWorldButtons[2] and gets the PS3 flag.
        string screens = Play.Do("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("sworld3"));
        Assert.Contains("sound: Buy", screens);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_09_ID", screens);
        Assert.True(Game.listWorldButtons[2].GetComponent<Animator>().GetBool("PS3"));

        Play.Do("BuyStarterPack");
        Bought("ad");
        // The starter pack adds 10 coins (90 to 100), unlocks shop worlds 2 and 4 and hides the
        // promo button.
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("sworld2"));
        Assert.Equal(1, PlayerPrefs.GetInt("sworld4"));
        Assert.False(Game.promoButton.activeSelf);

        // Pressing a bought shop world saves isShopWorld as 1 and sets the PLS3 flag on the
        // platforms.
        Play.Do("BuyFreeAndShop 3", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("isShopWorld"));
        Assert.True(LevelGenerator.Instance.platforms[0].GetComponent<Animator>().GetBool("PLS3"));
    }

    [Fact]
    public void OpeningTheShopRestoresWhatTheStoreReportsBought()
    {
        InMenu();
        // m_StoreController is static, so Fresh and Launch don't replace it and changes to its
        // products outlive this test.
        var store = (IStoreController)typeof(PurchaseManager).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Product bought = store.products.WithID("sworld5");
        // Giving sworld5 a receipt makes the store report it as owned until the receipt is
        // cleared.
        typeof(Product).GetProperty("receipt").SetValue(bought, "receipt");

        Play.Do("OpenWorldsButton", "PromoCheck");
        // The receipt is cleared right after, because the static store would otherwise report
        // sworld5 as owned in later tests.
        typeof(Product).GetProperty("receipt").SetValue(bought, null);

        Assert.Equal(1, PlayerPrefs.GetInt("sworld5"));
        // sworld4 has no receipt, so it stays locked.
        Assert.Equal(0, PlayerPrefs.GetInt("sworld4"));
    }

    [Fact]
    public void RecordsAndAchievementsShowWhatWasReportedSigningInFirst()
    {
        InMenu();
        // Manual set to 1 skips the manual, so NewGame goes straight into play.
        PlayerPrefs.SetInt("Manual", 1);
        GameController.playerScore = 300;
        Play.Do("NewGame");
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        Play.Do("MainMenu", "wait 0.1");
        // Launch keeps the prefs but sets startGameLoginCheck back to false, so it is set true
        // afterwards to make start-up sign in.
        Play.Launch();
        typeof(GameController).GetField("startGameLoginCheck", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        Play.Do("wait 0.1");

        string screens = Play.Do("RecordsButton");
        // Expects the "signed in" line to come directly before the leaderboard line, which shows
        // no scores.
        Assert.Matches("signed in[^\n]*\n[^\n]*leaderboard YOUR_LEADERBOARD_ID shown: no scores", screens);
        GameController.playerScore = 1200;
        Play.Do("NewGame");
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        screens = Play.Do("RecordsButton", "AchivmentButton");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID shown: 1200", screens);
        Assert.Matches("achievements shown: .*YOUR_ACHIEVEMENT_03_ID \\(completed\\)", screens);

        // The 300th death and a score of 5000 complete the two achievements that AchievementCheck reads at start.
        Play.Do("MainMenu", "wait 0.1", "NewGame");
        PlayerPrefs.SetInt("TotalDies", 299);
        GameController.playerScore = 5000;
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        // Returning to the menu runs start-up again, where AchievementCheck reads the 300 deaths
        // and the 5000 score.
        Play.Do("MainMenu", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("LessTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("TwiceCoins"));
    }

    [Fact]
    public void SiteOpensThePageOfTheLanguageAndExitQuits()
    {
        // With ru-RU as the system culture, first launch picks Russian and Site opens the Russian
        // page; Japanese gets its own page, and German is expected to open the site's root page.
        InMenu("ru-RU");
        Assert.Contains("open URL: https://www.game-site.example/ru\n", Play.Do("Site"));
        Play.Do("LanguageDebug JP");
        Assert.Contains("open URL: https://www.game-site.example/jp\n", Play.Do("Site"));
        Play.Do("LanguageDebug DE");
        Assert.Contains("open URL: https://www.game-site.example\n", Play.Do("Site"));

        // Exit makes Host.Run return false and sets PlayerLoop.quit.
        Assert.False(Host.Run("Exit"));
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void MusicResumesTheSameTrackBefore90SecondsAndFadesInAnotherAfter()
    {
        InMenu();
        // The second AudioSource on the audio manager is the one playing music.
        AudioSource music = Managers.Audio.GetComponents<AudioSource>()[1];
        string track = music.clip.name;
        Assert.Matches("^Music[1-4]$", track);
        // A restart 5 seconds in keeps the same track and its play position.
        Play.Do("wait 5", "restartLevel", "wait 0.1");
        Assert.Equal(track, music.clip.name);
        Assert.InRange(music.time, 5, 5.5f);

        // 5 + 86 = 91 seconds is past the 90-second limit, so the menu starts another track near
        // silence; which track follows depends on the seed Random.InitState(1) in Launch.
        Play.Do("wait 86", "MainMenu", "wait 0.1");
        Assert.NotEqual(track, music.clip.name);
        Assert.InRange(music.volume, 0.001f, 0.1f);
        Play.Do("wait 1.5");
        // After 1.5 more seconds the fade-in has raised the volume to about 0.3.
        Assert.InRange(music.volume, 0.3f, 0.32f);

        Managers.Audio.SoundVolume = 0.5f;
        Managers.Audio.SoundMute = true;
        // With sound muted the click plays at volume 0 even though the sound volume is 0.5; music
        // heardVolume follows music.volume until MusicMute, which makes it 0.
        Assert.Contains("sound: MenuClick at volume 0\n", Play.Do("OptionsButton"));
        Assert.Equal(music.volume, music.heardVolume);
        Managers.Audio.SoundMute = false;
        Assert.Contains("sound: MenuClick at volume 0.5\n", Play.Do("OptionsButton"));
        Managers.Audio.MusicMute = true;
        Assert.Equal(0, music.heardVolume);
    }

    [Fact]
    public void ActiveScreenLoadsTheNamedSceneBehindTheDownloadScreen()
    {
        InMenu();
        GameController before = Game;

        // activeScreen puts up the download screen at once; two frames later it is gone and the
        // scene is reloaded, which gives a new GameController.
        Managers.Mission.activeScreen("SandBox");
        Assert.NotNull(GameObject.Find("MissionDownloadScreen"));
        PlayerLoop.Frame();
        PlayerLoop.Frame();

        Assert.Null(GameObject.Find("MissionDownloadScreen"));
        Assert.NotSame(before, Game);
    }
}
