/*
 * Drives the menu scene through host time and checks the splash, main menu, settings, external
 * links, the open world new game or resume choice, and level loading. It judges them by active
 * panels, button interactivity, saved preferences, recorded ad placements and the loaded scene
 * index. Menu waits long enough for the splash to finish, and LevelSelect then presses Play and
 * waits for the level select panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Splash, main menu, settings, links, mode selection and level loading.</summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// The splash test shows the disclaimer still up at 5 s and the main menu shown by 13 s, so 13
    /// s covers it.
    /// </summary>
    static void Menu() { Host.LoadScene(0); Host.Run(13); }
    static void LevelSelect() { Menu(); Click("Play"); Host.Run(6); }
    static Button Btn(string name) { return Get<Button>(name); }
    /// <summary>
    /// Looked up under New_Resume because Back also exists on the level select panel.
    /// </summary>
    static Button NewResume(string name) { return Find("New_Resume").transform.FindChild(name).GetComponent<Button>(); }

    [Fact]
    public void Splash_ShowsMenuAfterAd()
    {
        Host.LoadScene(0);
        Host.Run(5);
        Assert.True(Find("Disclaimer").activeSelf);
        Assert.Empty(ConsoliAds.Instance.shownPlacements);
        Host.Run(8);
        Assert.False(Find("Disclaimer").activeSelf);
        Assert.Equal(new[] { 0 }, ConsoliAds.Instance.shownPlacements);
        Assert.True(Find("MMPanel").activeInHierarchy);
        Assert.False(Find("Splash").activeSelf);
    }

    /// <summary>
    /// With 3 levels saved, Level 3 is playable and Level 4 is not. Graphics 0 disables LowQ, the
    /// current choice, and leaves HighQ enabled.
    /// </summary>
    [Fact]
    public void MainMenu_UnlocksSavedLevelsAndSwitchesToLevelSelect()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        PlayerPrefs.SetInt("Graphics", 0);
        Menu();
        Assert.True(Btn("Level 3").interactable);
        Assert.False(Btn("Level 4").interactable);
        Assert.False(Btn("LowQ").interactable);
        Assert.True(Btn("HighQ").interactable);
        Assert.True(Get<EasyTween>("Play").IsObjectOpened());

        Click("Play");
        Host.Run(6);
        Assert.True(Find("LSPanel").activeSelf);
        Assert.False(Find("MMPanel").activeSelf);
        Assert.Contains(1, ConsoliAds.Instance.shownPlacements);

        Click("Back");
        Host.Run(1.5f);
        Assert.True(Find("MMPanel").activeSelf);
        Assert.False(Find("LSPanel").activeSelf);
    }

    [Fact]
    public void Graphics_LowQSavedAndAppliedToLevelShadows()
    {
        Menu();
        Click("Settings");
        Assert.True(Find("SettingsPanel").activeSelf);
        Click("LowQ");
        Assert.Equal(0, PlayerPrefs.GetInt("Graphics"));
        Assert.False(Btn("LowQ").interactable);
        Assert.True(Btn("HighQ").interactable);
        Click("Settings");
        Assert.False(Get<EasyTween>("SettingsPanel").IsObjectOpened());

        Host.LoadScene(4);
        // Shadows are set to Soft before the first step to show that the saved low setting turns
        // them off at start.
        Get<Light>("Directional Light").shadows = LightShadows.Soft;
        Host.Step(0.05f);
        Assert.Equal(LightShadows.None, Get<Light>("Directional Light").shadows);
    }

    /// <summary>
    /// Shadows start at Hard. With 1 they become Soft; with 2 they stay Hard, so that value changes
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData(1, LightShadows.Soft)]
    [InlineData(2, LightShadows.Hard)]
    public void GameManager_ShadowsFollowGraphicsOnlyForKnownValues(int graphics, LightShadows expected)
    {
        PlayerPrefs.SetInt("Graphics", graphics);
        Host.LoadScene(4);
        Get<Light>("Directional Light").shadows = LightShadows.Hard;
        Host.Step(0.05f);
        Assert.Equal(expected, Get<Light>("Directional Light").shadows);
    }

    [Fact]
    public void Links_OpenTheirUrlsWithButtonSound()
    {
        Menu();
        foreach (var name in new[] { "More", "Rate", "NinjaWarLord", "PrivacyPolicy" }) Click(name);
        Assert.Equal(4, Application.OpenedURLs.Distinct().Count());
        Assert.Equal(3, Application.OpenedURLs.Count(u => u.StartsWith("https://play.google.com/")));
        Assert.EndsWith("privacy.html", Application.OpenedURLs[3]);
        // Each of the four clicks plays one button sound on the MainMenu source.
        Assert.Equal(4, Get<AudioSource>("MainMenu").OneShots.Count);
    }

    /// <summary>
    /// With no New_Game saved, Resume is disabled and NewGame skips the confirmation. It resets
    /// Wood to 0, marks New_Game, and loads scene 9 as open world. Entering level select had
    /// already cleared the open world flag.
    /// </summary>
    [Fact]
    public void ModeSelection_FreshNewGameResetsAndLoadsOpenWorld()
    {
        PlayerPrefs.SetInt("Wood", 7);
        GameManager.isOpenWorld = true;
        LevelSelect();
        Assert.False(GameManager.isOpenWorld);
        Assert.False(NewResume("Resume").interactable);
        Click("OpenWorld");
        Assert.True(Find("New_Resume").activeSelf);
        Assert.False(Find("ModeSelection").activeSelf);

        Host.Click(NewResume("NewGame"));
        Assert.False(Find("Sure_Panel").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Wood"));
        Assert.Equal(1, PlayerPrefs.GetInt("New_Game"));
        Host.Run(17);
        Assert.Equal(9, Application.loadedLevel);
        Assert.True(GameManager.isOpenWorld);
        Assert.Equal("0", Get<Text>("Wood").text);
    }

    /// <summary>
    /// Once a save exists, NewGame asks first and keeps Wood at 7. Backing out leaves the game in
    /// scene 0. Story level 1 then loads with the open world flag off and shows 0 wood even though
    /// 7 is still saved.
    /// </summary>
    [Fact]
    public void NewGame_WithSaveAsksFirst()
    {
        PlayerPrefs.SetInt("New_Game", 1);
        PlayerPrefs.SetInt("Wood", 7);
        LevelSelect();
        Click("OpenWorld");
        Host.Click(NewResume("NewGame"));
        Assert.True(Find("Sure_Panel").activeSelf);
        Assert.False(Find("New_Resume").activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("Wood"));

        Click("No");
        Assert.True(Find("New_Resume").activeSelf);
        Assert.False(Find("Sure_Panel").activeSelf);
        Host.Click(NewResume("Back"));
        Assert.False(Find("New_Resume").activeSelf);
        Host.Run(17);
        Assert.Equal(0, Application.loadedLevel);

        Click("Back"); Host.Run(3); Click("Play"); Host.Run(6); // back to the menu, then a story level
        Click("LevelSelect"); Click("Level 1"); Host.Run(17);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(GameManager.isOpenWorld);
        Assert.Equal("0", Get<Text>("Wood").text);
    }

    [Fact]
    public void Resume_KeepsSaveAndLoadsOpenWorld()
    {
        PlayerPrefs.SetInt("New_Game", 1);
        PlayerPrefs.SetInt("Wood", 7);
        LevelSelect();
        Click("OpenWorld");
        Host.Click(NewResume("Resume"));
        Host.Run(17);
        Assert.Equal(9, Application.loadedLevel);
        Assert.True(GameManager.isOpenWorld);
        // Resume leaves the saved 7 wood in place and shows it in the open world scene.
        Assert.Equal("7", Get<Text>("Wood").text);
    }

    /// <summary>
    /// By 4.5 s after choosing Level 1, the loading panel shows a hint from the hints list, the
    /// spinner has turned, and ad placement 2 is recorded. By 16.5 s scene 1 is loaded with its
    /// title.
    /// </summary>
    [Fact]
    public void LevelLoad_ShowsLoadingWithHintsThenBuildsLevel()
    {
        LevelSelect();
        Click("LevelSelect");
        Assert.True(Find("Levels_Panel").activeSelf);
        Click("Level 1");
        Host.Run(4.5f);
        Assert.True(Find("Loading").activeSelf);
        Assert.False(Find("LSPanel").activeSelf);
        Assert.Contains(2, ConsoliAds.Instance.shownPlacements);
        Assert.Contains(Get<Text>("HintText").text, Get<hintLoading>("hints").hints);
        Assert.NotEqual(0f, Find("Spinner").transform.eulerAngles.z);
        Host.Run(12);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Level 1", Get<Text>("Title").text);
    }
}
