/*
 * Drives whole level scenes through the Host simulation and judges the level flow only by what it
 * leaves behind: which objects are active, whether tweens are open, the global and player time
 * scales, saved preferences, recorded ad placements and the loaded scene index. The helpers at the
 * top build small scenes on the spot: a trigger box that can be moved onto the player, and a story
 * panel laid out for AutoType. This lets the hint zone and story text tests run without relying on
 * scene content. Host.Run durations are picked to land just before or just after the delays inside
 * the coroutines being tested.
 */
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level intro, cutscenes, pause, win and fail, warnings, tutorial, story text and hint zones.</summary>
public class LevelFlowTests : EngineTest
{
    /// <summary>
    /// Each lookup goes by name every time, so it finds the instance in whichever scene is loaded
    /// at that moment.
    /// </summary>
    static UIController UI() { return Get<UIController>("UIController"); }
    /// <summary>
    /// Panels animated by EasyTween are judged open by IsObjectOpened rather than activeSelf.
    /// </summary>
    static bool Opened(string name) { return Get<EasyTween>(name).IsObjectOpened(); }
    /// <summary>
    /// Searches only the named parent's children, because names such as Next and Hint occur under
    /// several parents.
    /// </summary>
    static GameObject Child(string parent, string name) { return Find(parent).transform.FindChild(name).gameObject; }

    // A trigger box away from the player; Enter moves it onto the player, Leave away again.
    static GameObject Zone()
    {
        var zone = Make.Obj("Zone");
        // At x = 30 the 2x2x2 box starts clear of the player, so no trigger fires until Enter
        // moves it.
        zone.transform.position = new Vector3(30, 0, 0);
        Make.Collider<BoxCollider>(zone, new Vector3(2, 2, 2), true);
        return zone;
    }
    /// <summary>
    /// Steps once before the move and once after, so the zone has run a frame away from the player
    /// and the overlap then counts as a fresh entry.
    /// </summary>
    static void Enter(GameObject zone) { Host.Step(0.05f); zone.transform.position = Find("Player").transform.position; Host.Step(0.05f); }
    /// <summary>
    /// A single step after moving back is enough; the hint zone test sees the exit action right
    /// after this.
    /// </summary>
    static void Leave(GameObject zone) { zone.transform.position = new Vector3(30, 0, 0); Host.Step(0.05f); }

    // A story panel as AutoType expects: its Text beside Next, OK and Skip.
    static AutoType StoryPanel(GameObject panel, string story)
    {
        // Children are named as AutoType looks them up; the text sits beside them under the same
        // panel.
        Make.Button("Next", panel);
        Make.Obj("OK", panel).AddComponent<Image>();
        Make.Obj("Skip", panel).AddComponent<Image>();
        var text = Make.Text("PointText", panel);
        var type = text.gameObject.AddComponent<AutoType>();
        // Callers build the panel inside Host.Build, so the story is already assigned when
        // AutoType starts typing.
        type.story = story;
        return type;
    }

    /// <summary>
    /// After one step the intro has time frozen, the title open and the player camera off. By 5.5
    /// s, just inside the 6 s that StartLevel waits, the tutorial panel is open and time runs at 1.
    /// </summary>
    [Fact]
    public void Intro_ShowsTitleThenOpensTutorialPanel()
    {
        Host.LoadScene(1);
        Host.Step(0.05f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Opened("LevelTitle"));
        Assert.False(Get<Camera>("PlayerCamera").enabled);
        Host.Run(5.5f);
        Assert.True(Get<Camera>("PlayerCamera").enabled);
        Assert.True(Opened("Tutorial_Intro_Panel"));
        Assert.False(Opened("LevelTitle"));
        Assert.False(Find("CutScenes_Samaan").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// DirectStart reaches, within the same frame, the camera, minimap and fade state that the
    /// timed intro only reaches at its end.
    /// </summary>
    [Fact]
    public void DirectStart_ShowsGameAtOnce()
    {
        Host.LoadScene(1);
        Host.Step(0.05f);
        UI().DirectStart();
        Assert.True(Get<Camera>("PlayerCamera").enabled);
        Assert.True(Get<GUIManager>("MinimapCamera").enabled);
        Assert.False(Find("FadePanel").activeSelf);
        Assert.False(Find("CutScenes_Samaan").activeSelf);
    }

    /// <summary>
    /// Two inactive objects serve as the intro cutscenes, each taking about 14 s. At 5.5 s the
    /// first is playing, at 19.5 s the second has replaced it, and by 33.5 s control has passed to
    /// the player camera with the tutorial panel open.
    /// </summary>
    [Fact]
    public void Cutscenes_PlayInTurnThenHandOver()
    {
        Host.LoadScene(1);
        var cuts = Get<CutSceneManager_New>("GameManager");
        var first = Make.Obj("Cut1", null, false);
        var second = Make.Obj("Cut2", null, false);
        cuts.hasCutscene = true;
        cuts.Intro_CutScenes = new[] { first, second };
        // Fog is switched on here so the final checks show that the hand-over turns it off and
        // restores the music to full volume.
        RenderSettings.fog = true;
        Host.Run(5.5f);
        Assert.True(first.activeSelf);
        Assert.True(Find("CutScenes_Samaan").activeSelf);
        Host.Run(14);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Assert.False(Get<Camera>("PlayerCamera").enabled);
        Host.Run(14);
        Assert.False(second.activeSelf);
        Assert.True(Get<Camera>("PlayerCamera").enabled);
        Assert.True(Opened("Tutorial_Intro_Panel"));
        Assert.False(Find("CutScenes_Samaan").activeSelf);
        Assert.False(RenderSettings.fog);
        Assert.Equal(1f, Get<AudioSource>("BackgroundMusic").volume);
    }

    [Fact]
    public void Pause_FreezesAndResumes()
    {
        StartLevel(1);
        Click("SkipTutorial");
        // A listener on an object named CarCamera lets the test see pause disable it and resume
        // enable it again.
        var listener = Make.Obj("CarCamera").AddComponent<AudioListener>();
        var motor = Get<vTopDownController>("Player");
        // Starting the motor at 0 shows that Resume sets the player motor back to 1, not to
        // whatever it was before.
        motor.timeScale = 0; // as a hint zone leaves it
        Click("Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("Controls").activeSelf);
        Assert.True(Opened("PausePanel"));
        Assert.False(listener.enabled);
        Assert.Contains(3, ConsoliAds.Instance.shownPlacements);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find("Controls").activeSelf);
        Assert.False(Opened("PausePanel"));
        Assert.True(listener.enabled);
        Assert.Equal(1f, motor.timeScale);
    }

    /// <summary>
    /// LevelComplete_Direct(1) opens the panel somewhere between 0.5 s and 1.1 s. With 3 levels
    /// unlocked, finishing level 3 saves 4, and Restart reloads scene 3 with the panel closed
    /// again.
    /// </summary>
    [Fact]
    public void LevelComplete_ShowsPanelUnlocksNextAndRestarts()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        StartLevel(3);
        Get<GameManager>("GameManager").LevelComplete_Direct(1);
        Host.Run(0.5f);
        Assert.False(Opened("LevelCompletePanel"));
        Host.Run(0.6f);
        Assert.True(Opened("LevelCompletePanel"));
        Assert.False(Find("InGameUI").activeSelf);
        Assert.Equal(0f, Get<vTopDownController>("Player").timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Contains(4, ConsoliAds.Instance.shownPlacements);
        Host.Click(Child("LevelCompletePanel", "Restart"));
        Host.Step(0.05f);
        Assert.Equal(3, Application.loadedLevel);
        Assert.False(Opened("LevelCompletePanel"));
    }

    /// <summary>
    /// Case (5, 2, 5): finishing level 2 never lowers a higher saved value. Case (10, 10, 10):
    /// finishing the last level does not push the value past 10.
    /// </summary>
    [Theory]
    [InlineData(5, 2, 5)]
    [InlineData(10, 10, 10)]
    public void LevelsUnlocked_OnlyRisesAndStopsAt10(int saved, int level, int expected)
    {
        PlayerPrefs.SetInt("LevelsUnlocked", saved);
        Host.LoadScene(level);
        Host.Step(0.05f);
        UI().LevelComplete();
        Assert.Equal(expected, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    /// <summary>
    /// After level 1 comes scene 2; after level 10 comes scene 0. The loading screen is up at 2 s
    /// and the load has finished by 11.5 s.
    /// </summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(10, 0)]
    public void LoadNextLevel_LoadsNextSceneOrMenuAfterLast(int level, int expected)
    {
        StartLevel(level);
        UI().LevelComplete();
        Host.Click(Child("LevelCompletePanel", "Next"));
        Host.Run(2);
        Assert.True(Find("Loading").activeSelf);
        Host.Run(9.5f);
        Assert.Equal(expected, Application.loadedLevel);
    }

    /// <summary>
    /// The coroutine waits its 1 s argument before acting. After that only the player motor is
    /// frozen and global time keeps running, while MainMenu loads scene 0.
    /// </summary>
    [Fact]
    public void LevelFailed_ShowsFailedPanelThenMenu()
    {
        StartLevel(1);
        Get<GameManager>("GameManager").StartCoroutine("LevelFailed", 1f);
        Host.Run(1.1f);
        Assert.True(Opened("LevelFailedPanel"));
        Assert.False(Find("InGameUI").activeSelf);
        Assert.Equal(0f, Get<vTopDownController>("Player").timeScale);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(5, ConsoliAds.Instance.shownPlacements);
        Host.Click(Child("LevelFailedPanel", "MainMenu"));
        Host.Step(0.05f);
        Assert.Equal(0, Application.loadedLevel);
    }

    /// <summary>
    /// With no player to freeze, the failure path stops global time instead.
    /// </summary>
    [Fact]
    public void LevelFailed_WithoutPlayerPausesGame()
    {
        StartLevel(1);
        Object.Destroy(Find("Player"));
        // Object.Destroy takes effect at the end of the frame, so this step makes sure the player
        // is gone before the coroutine runs.
        Host.Step(0.05f);
        Get<GameManager>("GameManager").StartCoroutine("LevelFailed", 0f);
        Host.Step(0.05f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Opened("LevelFailedPanel"));
    }

    /// <summary>
    /// The first warning would end at 5 s, but the second, shown at 3 s, is still up at 7 s and
    /// gone by 8.1 s. So each call restarts the five seconds and replaces the text, and hiding
    /// clears the text to empty.
    /// </summary>
    [Fact]
    public void Warning_ShowsEachMessageForFiveSeconds()
    {
        StartLevel(1);
        UI().ShowWarning("Need wood");
        Assert.True(Find("WarningTextBG").activeSelf);
        Host.Run(3);
        UI().ShowWarning("Need stone");
        Host.Run(4);
        Assert.True(Find("WarningTextBG").activeSelf);
        Assert.Equal("Need stone", Get<Text>("WarningText").text);
        Host.Run(1.1f);
        Assert.False(Find("WarningTextBG").activeSelf);
        Assert.Equal("", Get<Text>("WarningText").text);
    }

    [Fact]
    public void DriveInput_SwapsSteeringAndButtons()
    {
        UIController.isSteering = false;
        Host.LoadScene(1);
        Host.Step(0.05f);
        // Loading the scene sets steering back on even though it was false beforehand.
        Assert.True(UIController.isSteering);
        UI().ChangeDriveInput();
        Assert.False(Find("SteerUI_Car").activeSelf);
        Assert.True(Find("ButtonUI_Car").activeSelf);
        UI().ChangeDriveInput();
        Assert.True(Find("SteerUI_Car").activeSelf);
        Assert.False(Find("ButtonUI_Car").activeSelf);
    }

    /// <summary>
    /// An inactive FirstBreakPoint is assigned so the end of the steps can be seen activating it.
    /// The timing runs as follows: step 1 at 7.2 s after StartTutorial, step 10 by 71.2 s, and the
    /// break point active by 85.2 s, with the tutorial text and inventory hint hidden.
    /// </summary>
    [Fact]
    public void Tutorial_StepsThroughToFirstBreakPoint()
    {
        StartLevel(1);
        var tm = Get<TutorialManager>("UIController");
        tm.FirstBreakPoint = Make.Obj("FirstBreakPoint", null, false);
        Assert.False(Find("CameraMove").activeSelf);
        Assert.False(Get<Button>("Pause").interactable);
        Click("StartTutorial");
        Assert.True(Find("TutorialTextBG").activeSelf);
        Assert.StartsWith("Drag Horizontally", Get<Text>("TutorialText").text);
        Assert.True(Find("CameraMove").activeSelf);
        Assert.True(Child("CameraMove", "Hint").activeSelf);
        Host.Run(7.2f);
        Assert.Equal(1, tm.CurrentTutorial);
        Assert.False(Child("CameraMove", "Hint").activeSelf);
        Assert.True(Find("Controller").activeSelf);
        Assert.True(Get<TouchController>("ControlFreak").sticks[0].overrideColors);
        Host.Run(64);
        Assert.Equal(10, tm.CurrentTutorial);
        Assert.True(Child("InventoryButton", "Hint").activeSelf);
        Assert.False(tm.FirstBreakPoint.activeSelf);
        Host.Run(14);
        Assert.True(tm.FirstBreakPoint.activeSelf);
        Assert.False(Find("TutorialTextBG").activeSelf);
        Assert.False(Child("InventoryButton", "Hint").activeSelf);
    }

    /// <summary>
    /// Skipping turns on the whole HUD at once, and calling PlayTutorial(true) afterwards does not
    /// reopen the tutorial text.
    /// </summary>
    [Fact]
    public void StopTutorial_ShowsWholeHudAndEndsSteps()
    {
        StartLevel(1);
        Click("SkipTutorial");
        foreach (var name in new[] { "Controller", "CameraMove", "Health", "Pause", "InventoryButton", "ThirstMeter" })
            Assert.True(Find(name).activeSelf, name);
        Assert.True(Get<Button>("Attack").interactable);
        Assert.True(Get<GUIManager>("MinimapCamera").enabled);
        Get<TutorialManager>("UIController").PlayTutorial(true);
        Assert.False(Find("TutorialTextBG").activeSelf);
    }

    /// <summary>
    /// With 0.01 s steps the first character shows after one step, and 3 to 5 characters show after
    /// 0.1 s. After Delay, each step adds exactly one character. When the text is complete, Next
    /// becomes interactable, OK is enabled and Skip is disabled.
    /// </summary>
    [Fact]
    public void StoryText_TypesOneCharacterAtATimeAndDelaySkips()
    {
        var panel = Make.Obj("Story");
        AutoType type = null;
        Host.Build(() => type = StoryPanel(panel, "The island is quiet tonight."));
        Host.Step(0.01f);
        Assert.Equal("T", Get<Text>("PointText").text);
        Assert.False(Get<Button>("Next").interactable);
        Assert.False(Get<Image>("OK").enabled);
        Assert.True(Get<Image>("Skip").enabled);
        Host.Run(0.1f, 0.01f);
        Assert.InRange(Get<Text>("PointText").text.Length, 3, 5);
        type.Delay();
        Host.Run(0.05f, 0.01f);
        int typed = Get<Text>("PointText").text.Length;
        Host.Step(0.01f);
        Assert.Equal(typed + 1, Get<Text>("PointText").text.Length);
        Host.Run(0.3f, 0.01f);
        Assert.Equal("The island is quiet tonight.", Get<Text>("PointText").text);
        Assert.True(Get<Button>("Next").interactable);
        Assert.True(Get<Image>("OK").enabled);
        Assert.False(Get<Image>("Skip").enabled);
        Assert.Equal(0.03f, type.tme);
    }

    [Fact]
    public void HintZone_AppliesEnterExitActionsAndPages()
    {
        StartLevel(1);
        Click("SkipTutorial");
        TriggerActionScript zone = null;
        GameObject ui = null, door = Make.Obj("Door", null, false), lamp = Make.Obj("Lamp");
        Host.Build(() =>
        {
            ui = Make.Panel("PointUI", Find("Canvas"));
            Make.Text("PointText", ui, "Find wood");
            // The lambda reads zone when the button is clicked, after Build has assigned it, so
            // using zone before its assignment here does no harm.
            Make.Button("Next", ui, () => zone.UpdatePointText());
            zone = Zone().AddComponent<TriggerActionScript>();
            zone.gameManager = Get<GameManager>("GameManager");
            zone.PointUI = ui;
            zone.PointText = new[] { "Find wood", "Find stone", "Build a fire" };
            zone.activatorTags = new List<string> { "Player" };
            zone.triggerEnterActionObjects = new[] { ui, door, lamp };
            var on = TriggerActionScript.Action.Enable; var off = TriggerActionScript.Action.Disable;
            // Enter actions pair with objects by index: ui on, door on, lamp off. The exit lists
            // touch only the door.
            zone.trtriggerEnterActionList = new[] { on, on, off };
            zone.triggerExitActionObjects = new[] { door };
            zone.trtriggerExitActionList = new[] { off };
        });
        Enter(zone.gameObject);
        Assert.True(ui.GetComponent<EasyTween>().IsObjectOpened());
        Assert.True(door.activeSelf);
        Assert.False(lamp.activeSelf);
        Assert.Equal(0f, Get<vTopDownController>("Player").timeScale);
        var next = ui.transform.FindChild("Next").GetComponent<Button>();
        var text = ui.transform.FindChild("PointText").GetComponent<Text>();
        Host.Click(next);
        Assert.Equal("Find stone", text.text);
        Host.Click(next);
        Assert.Equal("Build a fire", text.text);
        // On the last of the three pages, the Next button hides itself.
        Assert.False(next.gameObject.activeSelf);
        Leave(zone.gameObject);
        Assert.False(door.activeSelf);
    }

    /// <summary>
    /// The older zone runs caller-added listeners on enter and exit and types its pages through
    /// AutoType. Skip completes a page within 0.25 s, and UpdatePointText restarts typing on the
    /// next page from its first character.
    /// </summary>
    [Fact]
    public void OldHintZone_FiresEventsSkipsAndTypesPages()
    {
        StartLevel(1);
        TriggerActionScript_Old zone = null;
        GameObject ui = null;
        AutoType type = null;
        Host.Build(() =>
        {
            ui = Make.Obj("PointUI", Find("Canvas"), false);
            type = StoryPanel(ui, "Find some wood first.");
            zone = Zone().AddComponent<TriggerActionScript_Old>();
            zone.PointUI = ui;
            zone.PointText = new[] { "Find some wood first.", "Then stone." };
            zone.activatorTags = new List<string> { "Player" };
            zone.TriggerEnter_Events = new TriggerActionScript_Old.TriggerEvents();
            zone.TriggerEnter_Events.AddListener(() => ui.SetActive(true));
            zone.TriggerExit_Events = new TriggerActionScript_Old.TriggerEvents();
            zone.TriggerExit_Events.AddListener(() => ui.SetActive(false));
        });
        Enter(zone.gameObject);
        Assert.True(ui.activeSelf);
        var text = type.GetComponent<Text>();
        // Right after entering, typing has only begun, so fewer than five characters show.
        Assert.True(text.text.Length < 5);
        zone.Skip();
        Host.Run(0.25f, 0.01f);
        Assert.Equal("Find some wood first.", text.text);
        zone.UpdatePointText();
        Host.Run(0.05f, 0.01f);
        Assert.StartsWith("T", text.text);
        Host.Run(0.5f, 0.01f);
        Assert.Equal("Then stone.", text.text);
        Assert.False(ui.transform.FindChild("Next").gameObject.activeSelf);
        Leave(zone.gameObject);
        Assert.False(ui.activeSelf);
    }
}
