using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

public class MenuTests
{
    static UIButtons Menu()
    {
        World.Load(0);
        return World.Find<UIButtons>("MenuCanvas");
    }

    [Fact]
    public void StartLoadsTheLevelWithItsMusicAndTimeRunning()
    {
        UIButtons buttons = Menu();
        Time.timeScale = 0f;
        buttons.StartButton();
        Engine.Frame();
        Assert.Equal(1, Engine.activeScene);
        Assert.NotNull(Object.FindObjectOfType<Player>());
        AudioSource music = AudioController.instance.bgAudioSource;
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("music1", music.clip.name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QuitStopsTheLoop()
    {
        Menu().QuitGame();
        Assert.True(Engine.quitRequested);
        Assert.False(Engine.Frame());
    }

    [Fact]
    public void LanguageButtonsSwitchTextsOnTheNextFrame()
    {
        UIButtons buttons = Menu();
        TextMeshProUGUI title = World.Find<TextMeshProUGUI>("Title");
        buttons.BrazilButton();
        Engine.Frame();
        Assert.True(Configurations.instance.isTranslated);
        Assert.Equal("Iniciar", title.text);
        buttons.EnglishButton();
        Engine.Frame();
        Assert.Equal("Start", title.text);
    }

    [Fact]
    public void MenusToggle()
    {
        UIButtons buttons = Menu();
        GameObject main = Engine.Find("MainMenu"), alt = Engine.Find("AltInstructions");
        buttons.ToggleMenu();
        Assert.True(alt.activeSelf);
        Assert.False(main.activeSelf);
        buttons.AltInstructionPlay();
        Assert.False(alt.activeSelf);
        buttons.ToggleMenu();
        Assert.True(main.activeSelf);
        Assert.False(alt.activeSelf);

        buttons.ToggleInstrutions();
        Assert.True(Engine.Find("Instructions").activeSelf);
        Configurations.instance.seenHowTo = false;
        buttons.ToggleInstrutions();
        Assert.False(Engine.Find("Instructions").activeSelf);
        Assert.True(Configurations.instance.seenHowTo);

        buttons.ToggleCredits();
        Assert.True(Engine.Find("Credits").activeSelf);
        buttons.ToggleCredits();
        Assert.False(Engine.Find("Credits").activeSelf);

        buttons.ToggleCongif();
        Time.timeScale = 0f;
        buttons.ToggleCongif();
        Assert.False(Engine.Find("Config").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ArrowsHideAfterTheirTimeOfGameTime()
    {
        World.Load(1);
        GameObject arrows = Engine.Find("Arrows");
        Time.timeScale = 0f;
        for (int i = 0; i < 500; i++) Engine.Frame();
        Assert.True(arrows.activeSelf);
        Time.timeScale = 1f;
        Engine.Run(4.9f);
        Assert.True(arrows.activeSelf);
        Engine.Run(0.2f);
        Assert.False(arrows.activeSelf);
    }

    [Fact]
    public void AudioSlidersSwitchAndSingletonsKeepTheirFirstInstance()
    {
        UIButtons buttons = Menu();
        buttons.ToggleCongif();
        Engine.Frame();
        AudioController audio = AudioController.instance;
        World.Find<Slider>("MusicVolume").value = 0.3f;
        World.Find<Slider>("EffectsVolume").value = 0.6f;
        Assert.Equal(0.3f, audio.bgAudioSource.volume);
        Assert.Equal(0.6f, audio.sfxAudioSource.volume);
        Assert.Equal("effect0", audio.sfxAudioSource.lastPlayed.name);
        audio.PlaySFX(4);
        Assert.Equal("effect4", audio.sfxAudioSource.lastPlayed.name);
        Assert.False(audio.sfxAudioSource.loop);
        audio.SwitchBGM(3);
        Assert.Equal("music3", audio.bgAudioSource.clip.name);

        Configurations settings = Configurations.instance;
        SpecialSingleton special = SpecialSingleton.instance;
        PlayerStats stats = PlayerStats.instance;
        buttons.StartButton();
        Engine.Frame();
        Engine.Frame();
        Assert.Same(audio, AudioController.instance);
        Assert.Same(settings, Configurations.instance);
        Assert.Same(special, SpecialSingleton.instance);
        Assert.Same(stats, PlayerStats.instance);
        Assert.Single(Object.FindObjectsOfType<AudioController>());
        Assert.Equal(0.3f, AudioController.instance.bgAudioSource.volume);
    }

    [Fact]
    public void ChosenVehicleIsShownAndItsSpecialIsUsedInTheLevel()
    {
        UIButtons buttons = Menu();
        World.Find<PlayerSelection>("LineButton").SwitchPlayer();
        Assert.True(Engine.Find("PlaneModel").activeSelf && Engine.Find("PlaneSpecial").activeSelf);
        Assert.False(Engine.Find("TurtleModel").activeSelf || Engine.Find("CatModel").activeSelf || Engine.Find("TurtleSpecial").activeSelf);
        Assert.Equal(SpecialType.Line, SpecialSingleton.instance.specialType);

        buttons.StartButton();
        Engine.Frame();
        Engine.Frame();
        Player player = Object.FindObjectOfType<Player>();
        player.RecoverSpecial();
        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.Equal(0f, player.special, 1);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.piercing == int.MaxValue && b.direction == player.transform.forward);
        Assert.False(player.isInvincible);
    }
}
