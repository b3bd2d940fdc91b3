/*
 * Opens main-menu windows by clicks, taps, "back" and waits, and checks saved PlayerPrefs, button
 * sprites, slide positions, fades, the screen canvas raycaster and the window stack that
 * TestGame.State reports. Obj resolves "window/child/path" strings like the leaderboard tests but
 * returns null once the window is gone, so a test can check that a window closed. Two tests build
 * windows by hand and push or place them so the game's own handlers reach them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Main-menu windows: settings, help, review and more apps, the popups GameController opens, window transitions, the window template.
public class MenuWindowsTests
{
    // A window (or its child by "window/a/b") wherever it sits.
    static GameObject Obj(string path)
    {
        string[] parts = path.Split(new char[] { '/' }, 2);
        GameObject root = EngineHost.Find(parts[0]);
        // A missing root gives null instead of throwing; a missing child under an existing root
        // still throws.
        return parts.Length == 1 || root == null ? root : root.transform.Find(parts[1]).gameObject;
    }

    static T Find<T>(string path) where T : Component
    {
        return Obj(path).GetComponent<T>();
    }

    static bool ScreenRaycaster()
    {
        // The tests read this flag as the signal that input reaches the screen: off while a window
        // slides in or stays open, on again once the stack is empty.
        return Find<GraphicRaycaster>("ScreenCanvas").enabled;
    }

    [Fact]
    public void SettingsTogglesAreSavedAndReadBackOnTheNextStart()
    {
        // Boot returns the save folder, and Boot(folder) later restarts the game on that same
        // saved state.
        string folder = TestGame.Boot();
        // Baseline, because turning vibration back on is expected to vibrate exactly once.
        int vibrations = Handheld.VibrateCount;
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1",
            "click Settings OnSoundButtonPressed", "wait 1",
            "click Settings OnMusicButtonPressed", "wait 1",
            "click Settings OnVibrateButtonPressed", "wait 1",
            "click Settings onAnalyticsClick", "wait 1");
        Settings settings = Find<Settings>("Settings");
        // Each toggle writes 0; the GetInt default of 1 would let an unwritten key fail the check.
        // Analytics goes the other way, from 0 to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound_Status", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Music_Status", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("vibrate_Status", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Analytics", 0));
        Assert.Same(settings.offImage, settings.btnSound.image.sprite);
        Assert.Same(settings.offImage, settings.btnMusic.image.sprite);
        Assert.Same(settings.offImage, settings.btnVibrate.image.sprite);
        Assert.False(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(vibrations, Handheld.VibrateCount);

        // Turning vibration back on vibrates once, and turning music on restarts the menu music
        // and its on sprite.
        TestGame.Do("click Settings OnVibrateButtonPressed", "wait 1", "click Settings OnMusicButtonPressed", "wait 1");
        Assert.Equal(vibrations + 1, Handheld.VibrateCount);
        Assert.True(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Same(settings.onImage, settings.btnMusic.image.sprite);
        // Music goes off again so the restart checks a saved off state. The policy link opens only
        // after a delay: nothing at 0.3 s, one page by 0.6 s.
        TestGame.Do("click Settings OnMusicButtonPressed", "wait 1", "click Settings onQuettraPolicyClick", "wait 0.3");
        Assert.Empty(EngineHost.OpenedUrls);
        TestGame.Do("wait 0.3");
        Assert.Equal(new[] { "http://www.quettra.com/privacy" }, EngineHost.OpenedUrls);
        TestGame.Do("click Settings OnCloseBtnPressed", "wait 1");
        Assert.Contains("windows: []", TestGame.State());

        // After the restart, sound and music read back as off and vibration as on, and the menu
        // music stays silent.
        TestGame.Boot(folder);
        Assert.False(GameController.instance.isSoundEnabled);
        Assert.False(GameController.instance.isMusicEnabled);
        Assert.True(GamePlayController.instance.VIBRATE_STATUS);
        Assert.False(MainMenu.instance.GetComponent<AudioSource>().isPlaying);
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 1");
        settings = Find<Settings>("Settings");
        Assert.Same(settings.offImage, settings.btnSound.image.sprite);
        Assert.Same(settings.onImage, settings.btnVibrate.image.sprite);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HelpOpensAndClosesAndHelpInstructionsPauseTheGameUntilClosed()
    {
        TestGame.Boot();
        TestGame.Do("click MainMenu OnHelpButtonPressed", "wait 1");
        // The help animation draws at sorting order 5.
        Assert.Equal(5, Obj("Help/PopupBox/HelpAnimation").GetComponent<SpriteRenderer>().sortingOrder);
        TestGame.Do("click Help OnCloseBtnPressed", "wait 1");
        Assert.Contains("windows: []", TestGame.State());
        Assert.Null(EngineHost.Find("Help"));

        // Unlocking level 5 (RapidForce) makes its button open the help window instead of an
        // unlock popup.
        GameDataManager.instance.setlevelDataField(5, 1);
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo OnRapidForceModeSelected", "wait 1");
        Assert.Contains("windows: [Help_RapidForce]", TestGame.State());
        // The help instructions keep the game paused until they are dismissed.
        Assert.True(GameController.instance.isGamePaused);
        TestGame.Do("click Help_RapidForce OnHelpInstructionsPressed", "wait 1");
        Assert.Contains("windows: []", TestGame.State());
        Assert.False(GameController.instance.isGamePaused);
    }

    [Fact]
    public void SlidingWindowComesInWithItsBackdropAndBackSlidesItOut()
    {
        TestGame.Boot();
        // At 0.1 s the box is partway in (x between 0.1 and 7), the backdrop partway to 0.8 alpha,
        // and the raycaster is off.
        TestGame.Do("click MainMenu OnSettingsButtonPressed", "wait 0.1");
        Transform box = Obj("Settings/PopupBox").transform;
        Image backLay = Find<Image>("Settings/BackLay");
        Assert.InRange(box.position.x, 0.1f, 7f);
        Assert.InRange(backLay.color.a, 0.01f, 0.79f);
        Assert.False(ScreenRaycaster());
        TestGame.Do("wait 1");
        Assert.Equal(0f, box.position.x, 3);
        Assert.Equal(0.8f, backLay.color.a, 3);

        // Back slides the box out to negative x; at 0.3 s the window still exists but the
        // raycaster is already on, and by 1.3 s the window is gone and the backdrop faded to 0.
        TestGame.Do("back", "wait 0.3");
        Assert.NotNull(EngineHost.Find("Settings"));
        Assert.True(box.position.x < 0f);
        Assert.True(ScreenRaycaster());
        TestGame.Do("wait 1");
        Assert.Null(EngineHost.Find("Settings"));
        Assert.Equal(0f, backLay.color.a, 3);

        // The backdrop's own script drops its running fades when it is switched off.
        TestGame.Do("click MainMenu OnHelpButtonPressed", "wait 0.1");
        GameObject helpBackLay = Obj("Help/BackLay");
        // Opening Help starts iTween components on its backdrop.
        Assert.NotEmpty(helpBackLay.GetComponents<iTween>());
        helpBackLay.SetActive(false);
        TestGame.Do("wait 0.1");
        Assert.Empty(helpBackLay.GetComponents<iTween>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FadingPopupFadesItsGroupAndTheRaycasterReturnsOnlyWithTheLastWindow()
    {
        TestGame.Boot();
        // Back on the bare menu opens QuitGamePopup, which fades its CanvasGroup in instead of
        // sliding.
        TestGame.Do("back", "wait 0.2");
        CanvasGroup group = Find<CanvasGroup>("QuitGamePopup");
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        TestGame.Do("wait 1");
        Assert.Equal(1f, group.alpha, 3);
        Assert.Equal(0.8f, Find<Image>("QuitGamePopup/BackLay").color.a, 3);
        TestGame.Do("click QuitGamePopup OnNoBtnPressed", "wait 1");
        Assert.Null(EngineHost.Find("QuitGamePopup"));
        Assert.Equal(0f, group.alpha, 3);

        // With Saw locked, its button stacks an unlock popup over the picker; back closes only the
        // top window, and the raycaster stays off while the picker remains.
        TestGame.Do("click MainMenu OnClassicModeButtonPressed", "wait 1", "click SelectMode-Classic OnSawModeSelected", "wait 1", "back", "wait 1");
        Assert.Contains("windows: [SelectMode-Classic]", TestGame.State());
        Assert.False(ScreenRaycaster());
        TestGame.Do("back", "wait 1");
        Assert.Contains("windows: []", TestGame.State());
        // The raycaster returns only when the last window closes.
        Assert.True(ScreenRaycaster());
    }

    [Fact]
    public void ReviewAndMoreAppsOpenTheirPagesAfterTheirDelayAndOtherSlidesTheExtraButtons()
    {
        TestGame.Boot();
        // The review page opens only after a delay: nothing at 0.3 s, opened by 0.5 s.
        TestGame.Do("click MainMenu OnReviewButtonPressed", "wait 0.3");
        Assert.Empty(EngineHost.OpenedUrls);
        TestGame.Do("wait 0.2", "click MainMenu OnMoreAppsButtonPressed", "wait 1");
        Assert.Equal(2, EngineHost.OpenedUrls.Count);
        // The first page comes from the review button and the second from More Apps; the review
        // press also stores RateUsDone as "1".
        Assert.StartsWith("market://details?id=", EngineHost.OpenedUrls[0]);
        Assert.StartsWith("https://play.google.com/store/apps/developer?id=", EngineHost.OpenedUrls[1]);
        Assert.Equal("1", GameDataManager.instance.GetGameDataField("RateUsDone"));

        Transform other = MainMenu.instance.OtherButton.transform;
        Transform icon = MainMenu.instance.moreSettingImg.transform;
        float y = other.position.y;
        TestGame.Do("click MainMenu OnOtherButtonPressed", "wait 1");
        // The button rises by 3.75 scaled by AspectMultiplier_Y, so 3.75 units at a multiplier of
        // 1, and the icon turns to 140 degrees; a second press puts both back.
        Assert.Equal(y + 3.75f * UIAspectManager.instance.AspectMultiplier_Y, other.position.y, 3);
        Assert.Equal(140f, icon.localEulerAngles.z, 1);
        TestGame.Do("click MainMenu OnOtherButtonPressed", "wait 1");
        Assert.Equal(y, other.position.y, 3);
        Assert.Equal(0f, icon.localEulerAngles.z, 1);
    }

    [Fact]
    public void ReviewPromptSetsRateUsDoneOpensTheStoreAndCloses()
    {
        TestGame.Boot();
        // Nothing in the game opens the review prompt, so the test opens a window carrying it.
        GameController.instance.PushWindow(new GameObject("ReviewPrompt", typeof(ReviewGame)));
        TestGame.Do("click ReviewPrompt OnReviewButtonPressed", "wait 1");
        // Exactly one page opens, the store page.
        Assert.StartsWith("market://details?id=", Assert.Single(EngineHost.OpenedUrls));
        Assert.Null(EngineHost.Find("ReviewPrompt"));
        Assert.Equal("1", GameDataManager.instance.GetGameDataField("RateUsDone"));
    }

    [Fact]
    public void PopupsShowTheirTitleTextCloseButtonAndOkLabelAndClose()
    {
        TestGame.Boot();
        const string box = "p_CommonPopup/PopupBox/";
        // A failed offline sign-in opens the common popup with the note title, the connection
        // message, no close button and an "OK" label.
        TestGame.Do("offline", "click MainMenu OnGoogleSignInButtonPressed", "wait 1");
        Assert.Contains("windows: [p_CommonPopup]", TestGame.State());
        Assert.Equal(LocaleManager.instance.GetLocaleString("txt_note"), Find<Text>(box + "Text_CPTitle").text);
        Assert.Equal(LocaleManager.instance.GetLocaleString("common_msg_1"), Find<Text>(box + "Text_CPmsg").text);
        Assert.False(Obj(box + "btn-Close").activeSelf);
        Assert.Equal("OK", Find<Text>(box + "btn_CP_OK/Text_btn_CP_OK").text);
        TestGame.Do("click p_CommonPopup OnOKButtonPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());

        // The title string passed in is not shown; the popup shows the localized Text_ALERT title,
        // shows the close button with the third argument true, and labels OK with the fourth
        // argument.
        GameController.instance.ShowMessage("Body", "ALERT!", true, "Fine");
        TestGame.Do("wait 1");
        Assert.Equal(LocaleManager.instance.GetLocaleString("Text_ALERT"), Find<Text>(box + "Text_CPTitle").text);
        Assert.True(Obj(box + "btn-Close").activeSelf);
        Assert.Equal("Fine", Find<Text>(box + "btn_CP_OK/Text_btn_CP_OK").text);
        TestGame.Do("click p_CommonPopup OnCloseBtnPressed", "wait 1");
        Assert.Contains("windows: []", TestGame.State());

        // Locked fun mode opens an unlock popup asking for a score of 2000+.
        TestGame.Do("click MainMenu OnFunModeButtonPressed", "wait 1");
        Assert.Equal(LocaleManager.instance.GetLocaleString("Text_UnlockOther"), Find<Text>("UnLockPopup/PopupBox/Text_CPTitle").text);
        Assert.Equal(LocaleManager.instance.GetLocaleString("Text_Funmode"), Find<Text>("UnLockPopup/PopupBox/Img_ScoreBG/Text_CPmsg").text);
        Assert.Equal("2000+", Find<UnLockPopup>("UnLockPopup").scoreValue.text);
        TestGame.Do("click UnLockPopup OnCloseBtnPressed", "wait 1");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TouchingTheTemplateButtonOpensTheSettingsWindow()
    {
        TestGame.Boot();
        // The template is not on any view of the game; the test places it with its button collider.
        GameObject window = new GameObject("TemplateWindow", typeof(WindowScriptTemplate));
        GameObject button = new GameObject("btn-Template", typeof(BoxCollider2D));
        button.transform.SetParent(window.transform);
        button.transform.position = new Vector3(1f, 2f, 0f);
        // GamePlayController carries a copy of the template's handler; subscribing it again puts the template's first.
        GamePlayController.instance.enabled = false;
        GamePlayController.instance.enabled = true;
        // Settings opens only after a delay: absent at 0.3 s, on top of the window stack by 0.8 s.
        TestGame.Do("tap btn-Template", "wait 0.3");
        Assert.Null(EngineHost.Find("Settings"));
        TestGame.Do("wait 0.5");
        Assert.Same(GameController.instance.PeekWindow(), Find<Settings>("Settings").gameObject);
        Assert.Empty(EngineHost.Exceptions);
    }
}
