/*
 * Checks game startup end to end through the Play helper. Fresh starts from a given system
 * culture, and Launch starts again under another culture without clearing what the earlier run
 * saved. Do runs scripted steps such as "wait 0.1" and returns a text log that assertions then
 * search. Each test reads PlayerPrefs, on-screen texts and GameController fields to confirm the
 * chosen language, the default prefs, and the scene and menu that follow.
 */
using System;
using System.Collections.Generic;
using ArabicSupport;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchSavesThePrefsInTheSystemLanguageAndLoadsSandBoxBehindTheDownloadScreen()
    {
        // Events are recorded in arrival order, so one list comparison checks both their sequence
        // and whether the download screen still existed when startup finished.
        var heard = new List<string>();
        Action<int, int> onProgress = (ready, total) => heard.Add(ready + "/" + total);
        Action onStarted = () => heard.Add("started, download screen " + (GameObject.Find("MissionDownloadScreen") != null));
        Play.Fresh("ru-RU");
        // These listeners are added after Fresh returns and still hear progress, so those events
        // fire only during the later wait; removing them afterwards keeps them out of other tests.
        Messenger<int, int>.AddListener("MANAGERS_PROGRESS", onProgress);
        Messenger.AddListener("MANAGERS_STARTED", onStarted);

        Assert.Equal("Загрузка", Play.Text("LoadingText").text);
        foreach (string key in new[] { "FirstLaunch", "platformWorld", "greenballWorld", "torchWorld", "playerWorld", "myWorld", "Access1", "language" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));

        Play.Do("wait 0.1");
        Messenger<int, int>.RemoveListener("MANAGERS_PROGRESS", onProgress);
        Messenger.RemoveListener("MANAGERS_STARTED", onStarted);

        // Exactly one progress report, with 2 of 2 ready, comes before the start event.
        Assert.Equal(new[] { "2/2", "started, download screen True" }, heard);
        Assert.Equal("SandBox", PlayerLoop.sceneName);
        Assert.Null(GameObject.Find("MissionDownloadScreen"));
        Assert.Equal("Новая игра", Play.Text("MenuButton0").text);
    }

    [Fact]
    public void ALaterLaunchKeepsTheSavedPrefsAndTheShapedArabic()
    {
        Play.Fresh("ar-SA");
        string loading = ArabicFixer.Fix(LanguageManager.instance.GetWord("Loading"));
        Assert.Equal(loading, Play.Text("LoadingText").text);
        Assert.Equal(70, Play.Text("LoadingText").fontSize);
        PlayerPrefs.SetFloat("MusicVolume", 0.7f);

        // After this en-US launch the language stays 10 and the text stays shaped Arabic, so a
        // saved language wins over the system culture; the 0.7 music volume shows other saved
        // prefs survive too.
        Play.Launch("en-US");
        Play.Do("wait 0.1");

        Assert.Equal(10, PlayerPrefs.GetInt("language"));
        Assert.Equal(0.7f, Managers.Audio.MusicVolume);
        Assert.Equal(loading, Play.Text("LoadingText").text);
        Assert.True(Play.Game.arabicScore.gameObject.activeSelf);
    }

    [Fact]
    public void AnUnmappedSystemLanguageStartsInEnglish()
    {
        Play.Fresh("nl-NL");

        // Index 0 is English, the fallback for a culture with no mapping.
        Assert.Equal(0, PlayerPrefs.GetInt("language"));
        Assert.Equal("Loading", Play.Text("LoadingText").text);
    }

    [Fact]
    public void TheMenuShowsInTheCurrentLanguageWithCoinsVersionAndATrackAndARestartGoesStraightToPlay()
    {
        Play.Fresh("en-US");
        PlayerPrefs.SetInt("Coins", 12);
        string screens = Play.Do("wait 0.1");
        GameController game = Play.Game;

        Assert.True(game.menuWindow.activeSelf && game.gameName.activeSelf && game.BG.activeSelf && game.downloadScreen.activeSelf);
        Assert.Equal("1.0", Play.Text("VersionText").text);
        Assert.Equal("12", game.coinsText.text);
        // Labels are checked by fixed positions in languageTextMassiv: the first five are menu
        // buttons, and 14, 18 and 28 are other labels, so reordering the array breaks these
        // checks.
        Assert.Equal(new[] { "New game", "Records", "Options", "Worlds", "Exit" }, Array.ConvertAll(game.languageTextMassiv[..5], t => t.text));
        Assert.Equal("Buy", game.languageTextMassiv[14].text);
        Assert.Equal("Need training?", game.languageTextMassiv[28].text);
        Assert.Equal("Like the game?\nRate it!", game.languageTextMassiv[18].text);
        Assert.Matches("music Music[1-4] at", screens);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screens, "signed in"));

        Play.Do("wait 2");
        Assert.False(game.downloadScreen.activeSelf);

        // A restart hides the menu, shows the score and logs no second sign-in, unlike the first
        // launch, which logged exactly one.
        string restarted = Play.Do("restartLevel", "wait 0.1");
        Assert.False(Play.Game.menuWindow.activeSelf);
        Assert.True(Play.Text("ScoreText").isActiveAndEnabled);
        Assert.DoesNotContain("signed in", restarted);
    }
}
