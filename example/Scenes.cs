/*
 * Builds the game's scenes in code and joins their buttons to the scripts' handlers. Register
 * gives Host one builder for scene 0 and a shared builder for scenes 1 to LevelCount, which reads
 * Application.loadedLevel to learn its level number. Both builders create objects through Make,
 * add the game's components and fill their public fields with the objects, clips and callbacks
 * those scripts expect. The helpers Hinted, Weapon, Projectile and Loading produce the shapes that
 * repeat, and Loading is shared by the menu and every level.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

/// <summary>
/// The scenes of the game, laid out as the editor would: scene 0 is the splash and the main menu,
/// scenes 1 to 10 are levels (9 is the open world). Buttons are joined to the scripts' handlers
/// as the scenes join them. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets both how many level scenes are registered and how many level buttons the menu builds.
    /// </summary>
    public const int LevelCount = 10;

    public static void Register()
    {
        // The layer that arrows and blades pass through without sticking.
        LayerMask.AddLayer(8, "IgnoreWallClipping");
        Host.RegisterScene(0, BuildMenu);
        // Every level index gets the same builder; the level differences come from
        // Application.loadedLevel inside BuildLevel.
        for (int i = 1; i <= LevelCount; i++) Host.RegisterScene(i, BuildLevel);
    }

    public static void BuildMenu()
    {
        var canvas = Make.Obj("Canvas");
        var fade = Make.Panel("FadePanel", canvas);
        fade.AddComponent<PlayUIAnim>();

        // Created inactive; the splash's loading component receives it as Mainmenu below.
        var menu = Make.Obj("MainMenu", canvas, false);
        Make.Audio(menu);
        var mmc = menu.AddComponent<MainMenuController>();
        var mode = menu.AddComponent<ModeSelection>();
        mmc.Button_Sound = Make.Clip("Button");
        mmc.FadePanel = fade;

        mmc.MMPanel = Make.Obj("MMPanel", menu, false);
        // Only Play and Settings go into MMItems, so only they get the EasyTween and the 0.2
        // delayed PlayUIAnim; More, Rate, NinjaWarLord and PrivacyPolicy get neither.
        mmc.MMItems = new GameObject[2];
        mmc.MMItems[0] = Make.Button("Play", mmc.MMPanel, mmc.PlayButton).gameObject;
        mmc.MMItems[1] = Make.Button("Settings", mmc.MMPanel, mmc.Settings).gameObject;
        foreach (var item in mmc.MMItems) item.AddComponent<EasyTween>();
        foreach (var item in mmc.MMItems) item.AddComponent<PlayUIAnim>().delay = 0.2f;
        Make.Button("More", mmc.MMPanel, mmc.More);
        Make.Button("Rate", mmc.MMPanel, mmc.Rate);
        Make.Button("NinjaWarLord", mmc.MMPanel, mmc.NinjaWarLord);
        Make.Button("PrivacyPolicy", mmc.MMPanel, mmc.PrivacyPolicy);

        // Nested under MMPanel, so it is hidden whenever the main menu panel is.
        mmc.SettingsPanel = Make.Panel("SettingsPanel", mmc.MMPanel);
        mmc.lowQ = Make.Button("LowQ", mmc.SettingsPanel, mmc.LowQ);
        mmc.highQ = Make.Button("HighQ", mmc.SettingsPanel, mmc.HighQ);

        mmc.LSPanel = Make.Obj("LSPanel", menu, false);
        // The level-select page's animated items are just its Back button.
        mmc.LSItems = new[] { Make.Button("Back", mmc.LSPanel, mmc.BackToMM).gameObject };
        mmc.LSItems[0].AddComponent<EasyTween>();
        mmc.LSItems[0].AddComponent<PlayUIAnim>().delay = 0.2f;

        // ModeSelection is left active, so it shows as soon as LSPanel does, while the three
        // panels beside it start hidden.
        mmc.ModeSelection = Make.Obj("ModeSelection", mmc.LSPanel);
        mmc.Levels_Panel = Make.Obj("Levels_Panel", mmc.LSPanel, false);
        mmc.New_Resume = Make.Obj("New_Resume", mmc.LSPanel, false);
        mmc.Sure_Panel = Make.Obj("Sure_Panel", mmc.LSPanel, false);
        // The lambdas pass the panels built here, so ModeSelection's buttons open the same objects
        // MainMenuController holds.
        Make.Button("LevelSelect", mmc.ModeSelection, () => mode.Btn_LevelSelect(mmc.Levels_Panel));
        Make.Button("OpenWorld", mmc.ModeSelection, () => mode.Btn_OpenWorld(mmc.New_Resume));
        mmc.allLevels = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // The number is copied per iteration because a C# for variable is shared; without the
            // copy every button would see i's final value 10 and call LoadLevel(11). Here i = 0
            // gives the button "Level 1" that loads 1.
            int level = i + 1;
            var b = Make.Button("Level " + level, mmc.Levels_Panel, () => mmc.LoadLevel(level));
            // All level buttons start locked, so any that show as open later were unlocked by the
            // menu's scripts.
            b.interactable = false;
            mmc.allLevels[i] = b.gameObject;
        }
        // ModeSelection is given the same panel objects as MainMenuController, so both scripts
        // show and hide the same things.
        mode.Mode_Selection = mmc.ModeSelection;
        mode.New_Resume = mmc.New_Resume;
        mode.Sure_Panel = mmc.Sure_Panel;
        Make.Button("NewGame", mmc.New_Resume, mode.NewGame);
        mode.Resume_Btn = Make.Button("Resume", mmc.New_Resume, mode.Resume).gameObject;
        Make.Button("Back", mmc.New_Resume, mode.BackButton);
        Make.Button("Yes", mmc.Sure_Panel, mode.Sure_Yes);
        Make.Button("No", mmc.Sure_Panel, mode.Sure_No);

        mmc.loading = Loading(canvas);
        mmc.NG_Splash = Make.Obj("NG_Splash", canvas, false);

        // The splash is the one top-level page left active; its loading component holds the menu,
        // the fade panel and the disclaimer shown beneath it.
        var splash = Make.Obj("Splash", canvas);
        var load = splash.AddComponent<loading>();
        load.Mainmenu = menu;
        load.fadePanel = fade;
        load.disclaimer = Make.Obj("Disclaimer", splash);
    }

    static GameObject Loading(GameObject parent)
    {
        // Starts hidden; the menu and the levels each build their own copy and keep it in their
        // loading field.
        var loading = Make.Obj("Loading", parent, false);
        var hints = Make.Obj("hints", loading).AddComponent<hintLoading>();
        hints.hint_text = Make.Text("HintText", hints.gameObject).gameObject;
        hints.hints = new[] { "Craft a fire to keep warm.", "Drink near water to quench thirst.", "Skin animals for hides." };
        // The spinner's speed is 300.
        Make.Obj("Spinner", loading).AddComponent<RotateLoading>().speed = 300;
        return loading;
    }

    public static void BuildLevel()
    {
        // The level number comes from the scene being loaded, so the one builder serves every
        // level; it feeds the "Level n" title below.
        int level = Application.loadedLevel;

        var ground = Make.Obj("Terrain");
        ground.tag = "Terrain";
        ground.AddComponent<Terrain>();
        // The 500 by 1 by 500 box is centred at y = -0.5, so its top face is at y = 0, where the
        // player stands at the origin.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        Make.Collider<BoxCollider>(ground, new Vector3(500, 1, 500), false);

        var light = Make.Obj("Directional Light").AddComponent<Light>();

        // Player, its cameras and the managers.
        var player = Make.Obj("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, 0);
        Make.Audio(player);
        player.AddComponent<Animator>();
        // Kept in a local so the Crouch and WalkRun buttons can flip its flags.
        var motor = player.AddComponent<vTopDownController>();
        // Make.Collider sizes only boxes, so the capsule keeps its default shape and Vector3.one
        // has no effect.
        Make.Collider<CapsuleCollider>(player, Vector3.one, false);
        // The controller's body. It stands on the ground without gravity (the stand-in's physics
        // has no contacts), and lets water and blocked areas reach PlayerScript's collisions.
        player.AddComponent<Rigidbody>().useGravity = false;
        var ps = player.AddComponent<PlayerScript>();
        player.AddComponent<HungerManager>();
        player.AddComponent<ThirstManager>();
        var temp = player.AddComponent<TemperatureManager>();
        // The altitude steps are 20, 40, 60 and 80.
        temp.AltitudeLevel_1 = 20; temp.AltitudeLevel_2 = 40; temp.AltitudeLevel_3 = 60; temp.AltitudeLevel_4 = 80;
        var collect = player.AddComponent<CollectResources>();

        var playerCam = Make.Obj("PlayerCamera").AddComponent<Camera>();
        // Starts disabled; Program reads this flag after the intro to see whether the level
        // switched it on.
        playerCam.enabled = false;
        // Camera.main returns only an enabled camera tagged MainCamera, so this one counts as main
        // once it is enabled.
        playerCam.tag = "MainCamera";
        var minimapCam = Make.Obj("MinimapCamera");
        minimapCam.AddComponent<Camera>();
        minimapCam.AddComponent<GUIManager>().enabled = false;

        var gmObj = Make.Obj("GameManager");
        var gm = gmObj.AddComponent<GameManager>();
        var cutscenes = gmObj.AddComponent<CutSceneManager_New>();
        // Empty arrays give the cutscene manager no intro cutscenes or texts while keeping its
        // fields non-null.
        cutscenes.Intro_CutScenes = new GameObject[0];
        cutscenes.cutscenes_Texts_Black = new GameObject[0];
        cutscenes.cutscenes_Texts_Cam = new GameObject[0];
        gm.player = player;
        gm.player_Cam = playerCam.gameObject;
        gm.minimapCam = minimapCam;
        gm.DirectionalLights = new[] { light };
        // Five enemies, matching the "0 / 5" people count built below.
        gm.levelEnemies = 5;

        var audio = Make.Obj("AudioManager");
        foreach (var n in new[] { "BackgroundMusic", "BackgroundAudio" })
        {
            var a = Make.Audio(Make.Obj(n, audio));
            // Both music sources start silent, with their volume tweens disabled.
            a.volume = 0;
            var tv = a.gameObject.AddComponent<TweenVolume>();
            tv.enabled = false;
        }
        foreach (var n in new[] { "AnimalSkinning", "TreeHit", "TreeFall", "ProgressComplete" })
            Make.Audio(Make.Obj(n, audio)).clip = Make.Clip(n);

        var hud = Make.Obj("HUD").AddComponent<vHUDController>();
        // Health starts full on Make's 0 to 100 slider.
        hud.healthSlider = Make.Slider("HealthSlider", hud.gameObject, 100);

        // The level's UI.
        var canvas = Make.Obj("Canvas");
        // UIController and TutorialManager share one object, which also carries the AudioSource
        // for button sounds.
        var uiObj = Make.Obj("UIController");
        Make.Audio(uiObj);
        var ui = uiObj.AddComponent<UIController>();
        var tm = uiObj.AddComponent<TutorialManager>();
        gm.uicontroller = ui;
        ui.buttonPress = Make.Clip("ButtonPress");
        ui.controls = Make.Obj("Controls", canvas);
        ui.InGameUI = Make.Obj("InGameUI", canvas);
        ui.steerUI_Car = Make.Obj("SteerUI_Car", ui.controls);
        // Of the two car control layouts, only the steering one starts visible.
        ui.buttonUI_Car = Make.Obj("ButtonUI_Car", ui.controls, false);
        // The end, fail and pause panels come from Make.Panel, so all start hidden; their Restart
        // and MainMenu buttons share names across panels.
        ui.LevelCompletePanel = Make.Panel("LevelCompletePanel", canvas);
        Make.Button("Next", ui.LevelCompletePanel, ui.LoadNextLevel);
        Make.Button("Restart", ui.LevelCompletePanel, ui.Restart);
        Make.Button("MainMenu", ui.LevelCompletePanel, ui.GoToMainMenu);
        ui.LevelFailedPanel = Make.Panel("LevelFailedPanel", canvas);
        Make.Button("Restart", ui.LevelFailedPanel, ui.Restart);
        Make.Button("MainMenu", ui.LevelFailedPanel, ui.GoToMainMenu);
        ui.PausePanel = Make.Panel("PausePanel", canvas);
        Make.Button("Resume", ui.PausePanel, ui.ResumeGame);
        Make.Button("MainMenu", ui.PausePanel, ui.GoToMainMenu);
        ui.levelTitle = Make.Panel("LevelTitle", canvas);
        Make.Audio(ui.levelTitle).clip = Make.Clip("Title");
        // Program reads this text to confirm which level was loaded.
        Make.Text("Title", ui.levelTitle, "Level " + level);
        ui.Tutorial_Intro_Panel = Make.Panel("Tutorial_Intro_Panel", canvas);
        ui.LevelEnd_Panel = Make.Obj("LevelEnd_Panel", canvas, false);
        ui.blockedAreaText = Make.Obj("BlockedAreaText", canvas, false);
        ui.FadePanel = Make.Panel("FadePanel", canvas);
        ui.CutScene_Samaan = Make.Obj("CutScenes_Samaan", canvas);
        ui.loading = Loading(canvas);
        ui.WarningTextBG = Make.Obj("WarningTextBG", canvas, false);
        ui.WarningText = Make.Text("WarningText", ui.WarningTextBG);
        ui.EnterCarDoor_UI = Make.Obj("EnterCarDoor_UI", canvas, false);
        ui.ExitCarDoor_UI = Make.Obj("ExitCarDoor_UI", canvas, false);
        var counts = Make.Obj("Counts", ui.InGameUI);
        // The counters start at "0" and are found by Program through the names Wood, Stone and
        // Food.
        ui.woodCount_UI = Make.Text("Wood", counts, "0").gameObject;
        ui.stoneCount_UI = Make.Text("Stone", counts, "0").gameObject;
        ui.foodCount_UI = Make.Text("Food", counts, "0").gameObject;
        ui.Water_UI = Make.Text("Water", counts, "0").gameObject;
        ui.MedsCount_UI = Make.Text("Meds", counts, "0").gameObject;
        ui.AnimalSkinCount_UI = Make.Text("AnimalSkin", counts, "0").gameObject;
        ui.SpearCount_UI = Make.Text("Spear", counts, "0").gameObject;
        ui.ArrowCount_UI = Make.Text("Arrows", counts, "0").gameObject;
        // Cash shows as "0$" and people as "0 / 5".
        ui.cash_text_UI = Make.Text("Cash", counts, "0$").gameObject;
        ui.people_text_UI = Make.Text("People", counts, "0 / 5").gameObject;
        ui.TreeHealth = Make.Obj("TreeHealth", canvas, false);
        Make.Obj("TreeHealthSlider", ui.TreeHealth).AddComponent<Image>();
        ui.StoneHealth = Make.Obj("StoneHealth", canvas, false);
        Make.Obj("StoneHealthSlider", ui.StoneHealth).AddComponent<Image>();
        ui.FenceHealth = Make.Obj("FenceHealth", canvas, false);
        Make.Obj("FenceHealthSlider", ui.FenceHealth).AddComponent<Image>();
        var meters = Make.Obj("Meters", ui.InGameUI);
        // Temperature starts at the midpoint 50, thirst and hunger full at 100.
        ui.TemperatureSlider = Make.Slider("Temperature", meters, 50);
        ui.ThirstSlider = Make.Slider("Thirst", meters, 100);
        ui.HungerSlider = Make.Slider("Hunger", meters, 100);

        // The HUD controls that the tutorial reveals, each with its "Hint" icon.
        tm.TutorialTextBG = Make.Obj("TutorialTextBG", canvas, false);
        tm.TutorialText = Make.Text("TutorialText", tm.TutorialTextBG);
        tm.HintIconColor = Color.yellow;
        tm.ControlFreakBase = new Texture2D(64, 64) { name = "StickBase" };
        tm.ControlFreakHint = new Texture2D(64, 64) { name = "StickHint" };
        tm.MiniMap = minimapCam;
        tm.ControlFreak = Make.Obj("ControlFreak", ui.InGameUI);
        tm.ControlFreak.AddComponent<TouchController>();
        // Hinted buttons given null have no click handler; they exist for the tutorial to reveal.
        tm.Controller = Hinted("Controller", ui.InGameUI, null);
        tm.CameraMove = Hinted("CameraMove", ui.InGameUI, null);
        tm.Health = Hinted("Health", ui.InGameUI, null);
        tm.Pause = Hinted("Pause", ui.InGameUI, ui.PauseGame);
        // Each press flips the controller's flag, so a second press undoes the first.
        tm.Crouch = Hinted("Crouch", ui.InGameUI, () => motor.crouch = !motor.crouch);
        tm.WalkRun = Hinted("WalkRun", ui.InGameUI, () => motor.isWalkOnly = !motor.isWalkOnly);
        // The plain and axe attack buttons both start the same A1 melee swing.
        tm.Attack = Hinted("Attack", ui.InGameUI, ps.MeleeA1Start);
        tm.AxeAttack = Hinted("AxeAttack", ui.InGameUI, ps.MeleeA1Start);
        tm.SpearAttack = Hinted("SpearAttack", ui.InGameUI, ps.MeleeB1Start);
        tm.BowAttack = Hinted("BowAttack", ui.InGameUI, ps.BowAim);
        tm.DrinkWater = Hinted("DrinkWater", ui.InGameUI, null);
        tm.Temperature = Hinted("TemperatureMeter", ui.InGameUI, null);
        tm.Thirst = Hinted("ThirstMeter", ui.InGameUI, null);
        tm.Hunger = Hinted("HungerMeter", ui.InGameUI, null);
        // Both buttons run the intro panel's EasyTween animation first and differ only in the
        // TutorialManager call that follows.
        Make.Button("StartTutorial", ui.Tutorial_Intro_Panel, () =>
        {
            ui.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            tm.PlayTutorial(true);
        });
        Make.Button("SkipTutorial", ui.Tutorial_Intro_Panel, () =>
        {
            ui.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            tm.StopTutorial();
        });

        // The player's weapons and buttons.
        ps.Attack_Button = tm.Attack;
        ps.MeleeButtonA = tm.AxeAttack;
        ps.MeleeButtonB = tm.SpearAttack;
        ps.MeleeButtonC = tm.BowAttack;
        ps.CrouchButton = tm.Crouch;
        // The special-attack and fire buttons start hidden, and Fire has no handler.
        ps.SpecialAttack_Button = Make.Button("SpecialAttack", ui.InGameUI, ps.SpecialAttack, false).gameObject;
        ps.FireButton = Make.Button("Fire", ui.InGameUI, null, false).gameObject;
        // RightHand is placed at the player's origin, so the weapons under it are measured from
        // there.
        var hand = Make.Obj("RightHand", player);
        ps.GunMesh = Make.Obj("Gun", hand, false);
        ps.Weapon_Axe = Weapon("Axe", hand, ps);
        ps.Weapon_Spear = Weapon("Spear", hand, ps);
        ps.Weapon_Spear.AddComponent<WeaponHealth>();
        ps.Weapon_Bow = Make.Obj("Bow", hand, false);
        ps.Weapon_BowArrow = Make.Obj("BowArrow", ps.Weapon_Bow, false);
        // The axe is the equipped melee mesh at the start.
        ps.EquippedMeleeWeaponMesh = ps.Weapon_Axe;
        ps.swim_lineRenderer = Make.Obj("SwimLine", player, false);
        // An empty list rather than null.
        ps.enemiesInSight = new System.Collections.Generic.List<GameObject>();
        ps.meleeAttackAudios = new[] { Make.Clip("Swing") };
        // Gun shots, throwing blades and arrows leave from FireOrigin, in front of the player.
        var pws = player.AddComponent<PlayerWeaponScript>();
        pws.enemyTags = new System.Collections.Generic.List<string> { "Enemy", "NPC" };
        // The raycast damage of 50 matches the blade and arrow prefabs below.
        pws.damage = 50;
        pws.fireSound = Make.Clip("Shot");
        pws.fireRaycastOrigin = Make.Obj("FireOrigin", player).transform;
        // FireOrigin is 1.2 up and 1 forward in the player's own space, so it turns with the
        // player.
        pws.fireRaycastOrigin.localPosition = new Vector3(0, 1.2f, 1);
        pws.bladeMesh = Projectile("Blade");
        pws.bladeMesh.AddComponent<NinjaBlades>().damageAmnt = 50;
        pws.ArrowMesh = Projectile("Arrow");
        // Blades and arrows each carry their own damage script, both set to 50.
        pws.ArrowMesh.AddComponent<Arrows>().DamageAmount = 50;
        ps.player_weapon = pws;
        var zone = Make.Obj("SpecialAttackZone", player);
        zone.layer = 2; // Ignore Raycast: enemies' sight lines pass through it to the player.
        // A 3 by 2 by 3 trigger centred on the player.
        Make.Collider<BoxCollider>(zone, new Vector3(3, 2, 3), true);
        var saz = zone.AddComponent<SpecialAttackZoneScript>();
        saz.Player_parent = player;
        saz.RayCast_Origin = zone.transform;
        // Unlike the weapon script's tags, these include Animal.
        saz.targetTags = new System.Collections.Generic.List<string> { "Enemy", "NPC", "Animal" };
        saz.Special_button = ps.SpecialAttack_Button.GetComponent<Button>();
        // The context action buttons all start hidden, and only Action has a handler.
        saz.Action_button = Make.Button("Action", ui.InGameUI, ps.DynamicActionButton, false);
        saz.Drink_Water = Make.Button("DrinkWaterButton", ui.InGameUI, null, false);
        saz.Fishing_Button = Make.Button("FishingButton", ui.InGameUI, null, false);
        saz.ExtractResources = Make.Button("ExtractResources", ui.InGameUI, null, false);
        saz.Use_Shelter = Make.Button("UseShelter", ui.InGameUI, null, false);
        ps.saz = saz;

        // The skinning bar starts hidden and fills at speed 0.5; when it completes it calls
        // collect.SkinAnimalComplete.
        var skinning = Make.Obj("SkinningBar", ui.InGameUI, false).AddComponent<ProgressBar>();
        skinning.ProgressBarImage = skinning.gameObject.AddComponent<Image>();
        skinning.SpeedValue = 0.5f;
        // The event object is created before AddListener, which needs an instance.
        skinning.TriggerProgressComplete_Events = new ProgressBar.TriggerEvents();
        skinning.TriggerProgressComplete_Events.AddListener(collect.SkinAnimalComplete);
        collect.AnimalSkinningProBar = skinning;

        // The inventory with its crafting, weapon and consumable pages.
        var invObj = Make.Obj("Inventory");
        var inv = invObj.AddComponent<InventoryManager>();
        invObj.AddComponent<Shelter_Values>();
        inv.terrain = ground.GetComponent<Terrain>();
        // Built with Make.Panel, so the inventory starts hidden.
        inv.InventoryPanelRoot = Make.Panel("InventoryPanel", canvas);
        var root = inv.InventoryPanelRoot;
        inv.C_Desc = Make.Text("C_Desc", root);
        inv.C_Requirements = Make.Text("C_Requirements", root);
        inv.W_Desc = Make.Text("W_Desc", root);
        // Named apart from the HUD's WarningText so that Program's lookup finds the inventory's
        // warning.
        inv.WarningText = Make.Text("InventoryWarningText", root);
        ui.Inventory_TemperatureSlider = Make.Slider("Inventory_Temperature", root, 50);
        ui.Inventory_ThirstSlider = Make.Slider("Inventory_Thirst", root, 100);
        ui.Inventory_HungerSlider = Make.Slider("Inventory_Hunger", root, 100);
        string[] crafts = { "Fire", "Shelter", "Medicine", "Spear", "Arrows", "Water" };
        for (int i = 0; i < crafts.Length; i++)
        {
            // Craft numbers are 1-based in array order: Fire is 1 and Water is 6, with n copied
            // per iteration for the lambda.
            int n = i + 1;
            Make.Button("Craft " + crafts[i], root, () => inv.Fill_CraftingPanelText(n));
        }
        Make.Button("Craft", root, inv.SelectedItem_Crafting);
        string[] weapons = { "Hands", "Axe", "Spear", "Bow" };
        for (int i = 0; i < weapons.Length; i++)
        {
            // Weapon numbers run from Hands at 1 to Bow at 4.
            int n = i + 1;
            Make.Button("Weapon " + weapons[i], root, () => inv.Fill_WeaponsPanelText(n));
        }
        Make.Button("Equip", root, inv.SelectedItem_Weapon);
        // Consumables are numbered 1 for eat, 2 for drink and 3 for heal.
        Make.Button("Eat", root, () => inv.ConsumableItems(1));
        Make.Button("Drink", root, () => inv.ConsumableItems(2));
        Make.Button("Heal", root, () => inv.ConsumableItems(3));
        Make.Button("Close", root, () => inv.OpenCloseInventoryPanel(false));
        // The HUD button opens the panel with true, and Close shuts it with false.
        tm.Inventory = Hinted("InventoryButton", ui.InGameUI, () => inv.OpenCloseInventoryPanel(true));
        tm.Map = null;

        // Things are built in front of the player: the spawn points look down onto the ground.
        inv.BonfireSpawnpoint = Make.Obj("BonfireSpawnpoint", player);
        // As children of the player, the spawn points move with it: the bonfire point sits 2 ahead
        // and 1 up, the shelter point 4 ahead, and the 90 degree pitch turns each one's forward
        // axis toward the ground.
        inv.BonfireSpawnpoint.transform.localPosition = new Vector3(0, 1, 2);
        inv.BonfireSpawnpoint.transform.localEulerAngles = new Vector3(90, 0, 0);
        inv.ShelterSpawnPoint = Make.Obj("ShelterSpawnPoint", player);
        inv.ShelterSpawnPoint.transform.localPosition = new Vector3(0, 1, 4);
        inv.ShelterSpawnPoint.transform.localEulerAngles = new Vector3(90, 0, 0);
        // Program finds the built fire by the name BonFire(Clone).
        inv.BonFire = Host.Prefab(Make.Obj("BonFire"));
        // A 2 by 2 by 2 trigger around the fire, together with FireWarmth.
        Make.Collider<BoxCollider>(inv.BonFire, new Vector3(2, 2, 2), true);
        inv.BonFire.AddComponent<FireWarmth>();
        inv.Shelter = Host.Prefab(Make.Obj("Shelter"));
        // The Shelter tag marks built shelters.
        inv.Shelter.tag = "Shelter";
        Make.Collider<BoxCollider>(inv.Shelter, new Vector3(3, 3, 3), true);
        // EndPoint has no parent and starts inactive.
        inv.EndPoint = Make.Obj("EndPoint", null, false);
    }

    static GameObject Hinted(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        var b = Make.Button(name, parent, onClick);
        // Each hinted button carries a hidden child named Hint with an Image and an EasyTween; the
        // GameObject is returned because the TutorialManager fields take objects.
        var hint = Make.Obj("Hint", b.gameObject, false);
        hint.AddComponent<Image>();
        hint.AddComponent<EasyTween>();
        return b.gameObject;
    }

    static GameObject Weapon(string name, GameObject hand, PlayerScript ps)
    {
        var w = Make.Obj(name, hand, false);
        // The weapon's trail starts switched off.
        Make.Obj("trailRenderer", w).AddComponent<TrailRenderer>().enabled = false;
        // The blade reaches 1.75 in front of the player and hits while a swing is on.
        Make.Collider<BoxCollider>(w, new Vector3(0.3f, 0.3f, 1.5f), true).center = new Vector3(0, 1, 1);
        var check = w.AddComponent<PlayerAttackCheck>();
        // The axe and the spear both use the specialMelee kind.
        check.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        check.ps = ps;
        // Unlike the player's gun, melee hits also reach trees, rocks and fences.
        check.targetTags = new System.Collections.Generic.List<string> { "Enemy", "NPC", "Animal", "Tree", "Rock", "Fence" };
        return w;
    }

    /// <summary>A thrown or shot prefab: a small trigger that flies straight.</summary>
    static GameObject Projectile(string name)
    {
        var p = Host.Prefab(Make.Obj(name));
        // A 0.3 cube trigger with a Rigidbody that ignores gravity.
        Make.Collider<BoxCollider>(p, new Vector3(0.3f, 0.3f, 0.3f), true);
        p.AddComponent<Rigidbody>().useGravity = false;
        return p;
    }
}
