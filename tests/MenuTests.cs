/*
 * Drives the home scene's menus through click commands and checks panels, loaded scenes, saved
 * preferences, objects kept per platform, languages, the character shop, ads and purchases. Open
 * loads a scene and runs one frame, so opening a scene again is how a test sees a value saved in
 * PlayerPrefs read back at start. Wait runs further frames for effects that land later.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void MenuPanelsOpenAndCloseAndTheButtonsLoadTheirScenes()
    {
        Open("Home");
        var manager = Find<GameManager>();
        Run("click GameManager CreditsOn");
        Assert.True(manager.credits.activeSelf);
        Assert.False(manager.menu.activeSelf);
        Run("click GameManager CreditsOff");
        Assert.True(manager.menu.activeSelf);
        Run("click GameManager SettingsOn");
        Run("click GameManager VideoOn");
        Assert.True(manager.settings.activeSelf && manager.video.activeSelf && !manager.image.activeSelf);
        // LanguagesOff, clicked while the video panel is open, swaps it back for the image panel;
        // the settings panel is not checked afterward.
        Run("click GameManager LanguagesOff");
        Assert.True(manager.image.activeSelf && !manager.video.activeSelf);
        bool quit = false;
        // ExitGame is observed through the quitting event, as no other state here shows a quit.
        Application.quitting += () => quit = true;
        Run("click GameManager ExitGame");
        Assert.True(quit);
        Run("click GameManager MiniHorrorPlay");
        Assert.Equal("MiniHorrorLoading", Scene);
        Open("Home");
        Run("click GameManager PlayMultiplayer");
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void SavedDisconnectShowsItsReasonOnce()
    {
        PlayerPrefs.SetInt("Disconnected", 1);
        // The saved reason starts with a space and the label puts that text right after the colon,
        // so the message has a single space there.
        PlayerPrefs.SetString("Error", " ServerTimeout");
        Open("Home");
        var manager = Find<GameManager>();
        Assert.True(manager.disconnected.activeSelf);
        Assert.Equal("Disconnected from the server for the reason: ServerTimeout", manager.reason.text);
        // Both keys are gone right after the start, so this reason is shown on this open and not
        // on the next.
        Assert.False(PlayerPrefs.HasKey("Disconnected") || PlayerPrefs.HasKey("Error"));
        Run("click GameManager DisconnectedOff");
        Wait(0.1f);
        Assert.False(manager.disconnected.activeSelf);
    }

    [Fact]
    public void ChosenRegionIsShownAndConnectedWith()
    {
        Open("Home");
        // The region button both updates the label and decides the region that PlayMultiplayer
        // later connects with; 0.2 s of frames is enough to connect and reach the multiplayer
        // menu.
        Run("click GameManager Asia");
        Assert.Equal("Region selected: asia", Find<GameManager>().regionSelected.text);
        Run("click GameManager PlayMultiplayer");
        Wait(0.2f);
        Assert.Equal("asia", PhotonNetwork.CloudRegion);
        Assert.Equal("MultiplayerMenu", Scene);
    }

    [Fact]
    public void WithoutSavedRegionTheLabelAndTheConnectionUseEu()
    {
        Open("Home");
        Assert.Equal("Region selected: eu", Find<GameManager>().regionSelected.text);
        Open("Loading");
        Assert.Equal("eu", PhotonNetwork.CloudRegion);
    }

    [Fact]
    public void SavedFrameRateCapIsApplied()
    {
        Open("Home", RuntimePlatform.WindowsPlayer);
        // The cap is checked only after Home is opened again, so it is read back from what FPS60
        // saved.
        Run("click GameManager FPS60");
        Open("Home", RuntimePlatform.WindowsPlayer);
        Assert.Equal(60, Application.targetFrameRate);
        Run("click GameManager FPS30");
        // By the next test Android defaults to 60, so getting 30 here shows that a saved FPS30
        // wins over the platform default.
        Open("Home", RuntimePlatform.Android);
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void FrameRateDefaultsToSixtyOnPhonesAndThirtyElsewhere()
    {
        Open("Home", RuntimePlatform.IPhonePlayer);
        Assert.Equal(60, Application.targetFrameRate);
        Open("Home", RuntimePlatform.LinuxPlayer);
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void VolumeIsSavedAndRestoredAndWindowsListsResolutions()
    {
        // Resolutions are set before Open because the settings menu fills its dropdown at start;
        // each entry reads width x height @ refresh, and the dropdown starts on index 1, the
        // second entry.
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        Open("Home", RuntimePlatform.WindowsPlayer);
        var settings = Find<SettingsMenu>();
        Assert.Equal(new[] { "1280x720@60hz", "1920x1080@60hz" }, settings.resolutionDropdwn.options.Select(o => o.text));
        Assert.Equal(1, settings.resolutionDropdwn.value);
        // The words after the method name are its argument: index 0 picks 1280x720, and false
        // turns fullscreen off.
        Run("click Settings SetResolution 0");
        Run("click Settings SetFullscreen false");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.False(Screen.fullScreen);
        // The volume goes to the mixer's exposed volume parameter; after reopening, both the mixer
        // and the slider read back -20.
        Run("click Settings SetVolume -20");
        Open("Home", RuntimePlatform.WindowsPlayer);
        settings = Find<SettingsMenu>();
        Assert.True(settings.audioMixer.GetFloat("volume", out float volume));
        Assert.Equal(-20f, volume);
        Assert.Equal(-20f, settings.slider.GetComponent<Slider>().value);
    }

    [Fact]
    public void PlatformOnlyObjectsFollowThePlatform()
    {
        Open("Home", RuntimePlatform.WindowsEditor);
        Assert.False(Find<AndroidOnly>().purchases.activeSelf);
        Assert.True(Find<WindowsOnly>().resolution.activeSelf);
        Assert.True(Find<WindowsJenom>().gameobject.activeSelf);
        Assert.True(Find<WindowsOnlyButton>().gameobject.activeSelf);
        Open("Home", RuntimePlatform.Android);
        Assert.True(Find<AndroidOnly>().purchases.activeSelf);
        Assert.False(Find<WindowsOnly>().resolution.activeSelf || Find<WindowsOnly>().fullscreen.activeSelf);
        Assert.False(Find<WindowsJenom>().gameobject.activeSelf);
        Assert.False(Find<WindowsOnlyButton>().gameobject.activeSelf);
    }

    [Fact]
    public void TextLanguageTranslatesTheLabelsAndIsSaved()
    {
        Open("Home");
        // Three steps right from English reach Čeština, and its index 3 is what LanguageSlide
        // saves.
        for (int i = 0; i < 3; i++) Run("click Language Right");
        // One step right in the shop shows a character not yet owned, so the equip button shows
        // its buy label, here in Czech.
        Run("click Shop Right");
        Assert.Equal("Čeština", Find<ChangeTheLanguageText>().text.text);
        Assert.Equal("Koupit", Find<ChangeTheCharacter>().equipCharacter.text);
        Assert.Equal(3, PlayerPrefs.GetInt("LanguageSlide"));
    }

    [Fact]
    public void LanguagePickersWrapAtBothEnds()
    {
        Open("Home");
        // One step left from English wraps to Arabic, the last entry, and one step right wraps
        // back; the voice picker and the shop wrap the same way.
        Run("click Language Left");
        Assert.Equal("Arabic", Find<ChangeTheLanguageText>().text.text);
        Run("click Language Right");
        Assert.Equal("English", Find<ChangeTheLanguageText>().text.text);
        Run("click Voice Left");
        Assert.Equal("CzechAudio", PlayerPrefs.GetString("Language"));
        Run("click Voice Right");
        Assert.Equal("EnglishAudio", PlayerPrefs.GetString("Language"));
        Run("click Shop Left");
        Assert.Equal("Maverick", Find<ChangeTheCharacter>().text.text);
        Run("click Shop Right");
        Assert.Equal("Jack", Find<ChangeTheCharacter>().text.text);
    }

    [Fact]
    public void VoiceLanguageSetsItsLabelsAndTheClipPlayed()
    {
        Open("Home");
        // With no voice saved the English clip is set; after Voice Right saves Latin American
        // Spanish and Home is reopened, that clip is the one playing.
        Assert.Equal(Find<AudioPlay>().english, Find<AudioPlay>().audio.clip);
        Run("click Voice Right");
        var voice = Find<ChangeTheLanguageAudio>();
        Assert.Equal(voice.latamJack, voice.jack.text);
        Assert.Equal("LatinAmericanSpanishAudio", PlayerPrefs.GetString("Language"));
        Open("Home");
        var play = Find<AudioPlay>();
        Assert.True(play.audio.isPlaying);
        Assert.Equal(play.latinAmericanSpanish, play.audio.clip);
    }

    [Fact]
    public void BuyingSpendsFiveThousandSoulsAndASecondPressSelects()
    {
        PlayerPrefs.SetInt("soul", 12345);
        Open("Home");
        Assert.Equal("12 345 Souls", Obj("Souls").GetComponent<Text>().text);
        Run("click Shop Right");
        // Abel costs 5000 souls, so 12345 − 5000 = 7345; buying marks Abel as owned but leaves
        // Player at 0, and the second press then selects index 1.
        Run("click Shop BuyButton");
        Assert.Equal(7345, PlayerPrefs.GetInt("soul"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerOwnedCharacterAbel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player"));
        Run("click Shop BuyButton");
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Player"));
        Assert.Equal("Selected", Find<ChangeTheCharacter>().equipCharacter.text);
        Assert.Equal("7 345 Souls", Obj("Souls").GetComponent<Text>().text);
    }

    [Fact]
    public void TooFewSoulsBuyNothingAndNoSoulsShowZero()
    {
        // 4999 is one short of the 5000 price, so nothing is bought and the button keeps its buy
        // label.
        PlayerPrefs.SetInt("soul", 4999);
        Open("Home");
        Run("click Shop Right");
        Run("click Shop BuyButton");
        Assert.Equal(4999, PlayerPrefs.GetInt("soul"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerOwnedCharacterAbel"));
        Assert.Equal("Buy", Find<ChangeTheCharacter>().equipCharacter.text);
        // The count is changed straight in PlayerPrefs and the label shows 0 within 0.1 s, so the
        // label is read again during frames and not only at start.
        PlayerPrefs.SetInt("soul", 0);
        Wait(0.1f);
        Assert.Equal("0 Souls", Obj("Souls").GetComponent<Text>().text);
    }

    [Fact]
    public void AdsShowOnAndroidUntilTheRemoveAdsPurchase()
    {
        Open("Home");
        Run("click Ads ShowAd");
        Assert.Contains("Showing Ad: Interstitial_Android", Logs);
        Assert.DoesNotContain(Logs, l => l.StartsWith("Error showing"));
        Run("click RemoveAdsButton PurchaseProduct");
        Assert.Contains("com.velsario.lesthehorrorgame.removeads failed because PaymentDeclined", Logs);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        // The success path is entered by calling OnPurchaseComplete directly with the remove-ads
        // product, since the click above ends in a decline; after it, ShowAd logs nothing.
        Find<IAPManager>().OnPurchaseComplete(new Product(new ProductDefinition("com.velsario.lesthehorrorgame.removeads")));
        Wait(0.1f);
        Assert.True(Find<PurchasedText>().purchased.activeSelf);
        Logs.Clear();
        Run("click Ads ShowAd");
        Assert.Empty(Logs);
    }

    [Fact]
    public void AdsShowNowhereButAndroid()
    {
        Open("Home", RuntimePlatform.IPhonePlayer);
        Run("click Ads ShowAd");
        Assert.Contains("Loading Ad: Interstitial_iOS", Logs);
        Assert.DoesNotContain(Logs, l => l.StartsWith("Showing Ad"));
    }

    [Fact]
    public void DiscordLinkIsHandedToOpenURL()
    {
        Open("Home");
        Run("click Social OpenDiscord");
        Assert.Contains("OpenURL: https://discord.gg/exampleinvite", Logs);
        NoErrors();
    }
}
