/*
 * Drives the main menu and its screens through typed commands and checks what each one shows and
 * stores. Each test starts from a fresh session, reaches the menu by stepping, and then reads back
 * the printed screen, the stored preferences or the engine state. The settings tests rely on a
 * split: some choices are stored or applied as soon as they are made, and others wait for Apply
 * and are dropped by Back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SplashShowsItsImageThenTheMainMenuAfterThreeSeconds()
    {
        Assert.Contains("Texture \"Splash\"", Run("step 30"));
        Assert.Equal("Splash", Engine.sceneName);
        // The scene has not changed after the first 30 steps, so it takes these two extra steps to
        // leave the splash.
        Run("step 2");
        Assert.Equal("MainMenu", Engine.sceneName);
        Assert.Contains("Button \"New Game\"", screen);
        Assert.Contains("Label \"Version :1.0.1\"", screen);
    }

    [Fact]
    public void FirstLaunchSetsTheDefaults()
    {
        Menu();
        // With no stored preferences, both volumes start at full (1), cargo warnings are on and
        // mute is off.
        Assert.Equal(1, GlobalFunctions.getAudioMusic());
        Assert.Equal(1, GlobalFunctions.getAudioGame());
        Assert.Equal("Home", PlayerPrefs.GetString("HomePlanetName"));
        Assert.True(GlobalFunctions.getCargoWarning());
        Assert.False(GlobalFunctions.getAudioMute());
    }

    [Fact]
    public void NewGameStartsThirtyTurnsWithLoanAndMoney()
    {
        NewGame();
        Assert.Equal("level1", Engine.sceneName);
        Assert.Contains("\"Turns Left: 30\"", screen);
        // A new game opens with a $4000 loan and the same $4000 in cash.
        Assert.Contains("\"Loan : $4000\"", screen);
        Assert.Contains("\"Money : $4000\"", screen);
    }

    [Fact]
    public void HighScoresListHighestFirstAndClearEmptiesThem()
    {
        Menu();
        // The scores are added out of order and include a negative one, so the screen check below
        // shows that the menu sorts them.
        foreach (int score in new[] { 100, -50, 300 })
            GlobalFunctions.addHighScore(score);
        Run("click High Scores");
        // The newlines in the pattern force 300, 100 and -50 onto successive lines in that order.
        Assert.Matches("\"300\".*\n.*\"100\".*\n.*\"-50\"", screen);
        Assert.DoesNotContain("\"100\"", Run("click Clear"));
        Assert.Null(GlobalFunctions.getHighScore());
        Assert.Contains("\"New Game\"", Run("click Back"));
    }

    [Fact]
    public void GraphicsQualityAppliesOnClickAndResolutionOnApply()
    {
        Screen.SetResolution(1000, 700, false);
        Menu();
        Run("click Settings", "click Apply");
        Assert.Equal(1000, Screen.width);
        // A resolution picked and then left through Back is discarded, so the later Apply keeps
        // the width at 1000.
        Run("click Settings", "click Resolution", "click 1280x720", "click Back", "click Settings", "click Apply");
        Assert.Equal(1000, Screen.width);
        // Quality takes effect on the click itself, with no Apply; Fastest is level 0.
        Run("click Settings", "click Quality", "click Fastest");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("\"Fastest\" [disabledButton]", screen);
        Run("click Resolution", "click 1280x720");
        // The first Toggle on the screen is set, but the width must not change until Apply.
        Run($"set #{At("Toggle")} True");
        Assert.Equal(1000, Screen.width);
        Assert.Contains("1280x720 full screen", Run("click Apply"));
        Assert.Equal(720, Screen.height);
    }

    [Fact]
    public void AudioVolumesAreStoredAsTheSlidersMoveAndMuteOnApply()
    {
        Menu();
        Run("click Settings", "click Audio");
        // Adding 1 to a label's number addresses the control listed right after that label, which
        // is its slider or toggle.
        Run($"set #{At("Music Volume") + 1} 0.25", $"set #{At("Game Volume") + 1} 0.5", $"set #{At("Mute :") + 1} True");
        Assert.Equal(0.25f, GlobalFunctions.getAudioMusic());
        Assert.Equal(0.5f, GlobalFunctions.getAudioGame());
        // Mute is still off here, although both volumes were stored as soon as their sliders
        // moved.
        Assert.False(GlobalFunctions.getAudioMute());
        Run("click Apply");
        Assert.True(GlobalFunctions.getAudioMute());
    }

    [Fact]
    public void GameplayHomeNameAndCargoWarningApplyAndNameTheHomePlanet()
    {
        Menu();
        Run("click Settings", "click Gameplay");
        // The quote after Warning narrows the match to the line that ends with that label, and
        // adding 1 gives its toggle.
        Run($"set #{At("TextField")} Terra", $"set #{At("Warning\"") + 1} False", "click Apply");
        Assert.False(GlobalFunctions.getCargoWarning());
        Run("click New Game", "step 2");
        Assert.Equal("Terra", Home.planetName);
        // The ship carries no cargo, so with the warning switched off, End Turn goes straight
        // through without asking.
        Target(Away);
        Run("click End Turn");
        Assert.DoesNotContain("Warning !", screen);
        Assert.True(GlobalVariables.endTurn);
    }

    [Fact]
    public void BackFromAnyTabLeavesTheSettingsAsTheyWereWhenSettingsOpened()
    {
        Menu();
        Run("click Settings", "click Back");
        Assert.Equal(1, GlobalFunctions.getAudioMusic());
        Run("click Settings", "click Audio");
        // Moving to another tab and back does not commit the 0.2, so Back still leaves the music
        // volume at 1.
        Run($"set #{At("Music Volume") + 1} 0.2", "click Graphics", "click Audio", "click Back");
        Assert.Equal(1, GlobalFunctions.getAudioMusic());
        Run("click Settings", "click Quality", "click Fast", "click Back");
        // Back restores the quality level that was in force when Settings opened, here 3, even
        // though Fast had already applied on click.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Run("click Settings", "click Quality", "click Fast", "click Apply");
        // Fast is level 1, and Apply keeps it; the gameplay values stay at their defaults.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal("Home", PlayerPrefs.GetString("HomePlanetName"));
        Assert.True(GlobalFunctions.getCargoWarning());
    }

    [Fact]
    public void InstructionsPageThroughSevenCategories()
    {
        Menu();
        Run("click Instructions");
        foreach (string category in new[] { "Map Overview", "Buying Resources", "Choosing a Planet", "Travelling", "Selling Resources", "Paying Loan", "Upgrading Ship" })
            Assert.Contains($"\"{category}\"", screen);
        // The first of Map Overview's two pages has Prev disabled, and the last page has Next
        // disabled.
        Assert.Contains("\"Prev\" [disabledButton]", screen);
        Assert.Contains("\"Map Overview, page 2 of 2.\"", Run("click Next"));
        Assert.Contains("\"2/2\"", screen);
        Assert.Contains("\"Next\" [disabledButton]", screen);
        Assert.Contains("\"1/2\"", Run("click Prev"));
        // Picking a category starts it at page 1.
        Assert.Contains("\"Paying Loan, page 1 of 2.\"", Run("click Paying Loan"));
        Assert.Contains("\"New Game\"", Run("click Back"));
    }

    [Fact]
    public void QuitGameQuits()
    {
        Menu();
        Assert.Contains("the game has quit", Run("click Quit Game"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicPlaysTrackAfterTrackAtTheSettingsVolumeAndIsSilentWhenMuted()
    {
        Menu();
        AudioSource music = All<MusicPlayer>().Single().musicSource;
        Assert.True(music.isPlaying);
        Assert.StartsWith("Track", music.clip.name);
        // Ten steps are taken per unit of the clip's length, plus one, to run past the end of the
        // first track; the player must then be playing again.
        Run($"step {(int)(music.clip.length * 10) + 1}");
        Assert.True(music.isPlaying);
        Run("click Settings", "click Audio");
        // The extra step lets the player pick up the stored volume.
        Run($"set #{At("Music Volume") + 1} 0.5", "step");
        Assert.Equal(0.5f, music.volume);
        Run($"set #{At("Mute :") + 1} True", "click Apply");
        // Mute takes hold only on Apply, and it drives the music volume to 0.
        Assert.Equal(0, music.volume);
    }
}
