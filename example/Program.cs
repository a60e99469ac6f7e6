/*
 * Drives one scripted play-through from the console: it registers the scene builders, loads scene
 * 0, then alternates Host.Run, clicks found by object name and printed checks. The path runs from
 * the splash through the main menu and level select into level 1, skips the tutorial, adds
 * resources, crafts a fire, waits, and eats twice. The steps depend on their order, since each
 * reads state the earlier ones left, such as the wood and stone added before the fire is crafted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It loads scene 0 and clicks through as a player would,
/// printing what each step shows.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // An optional first argument sets PlayerPrefs.Folder; with no arguments it is left as it
        // was.
        if (args.Length > 0) PlayerPrefs.Folder = args[0];
        Debug.Quiet = true;
        // Registration comes before LoadScene so that scene 0 and the levels have builders when
        // they are loaded.
        Scenes.Register();

        Host.LoadScene(0);
        Show("Splash", "disclaimer shown: " + Active("Disclaimer"));
        Host.Run(13);
        Show("Main menu", "menu shown: " + Active("MMPanel") + ", splash off: " + !Active("Splash")
            + ", ad placements: " + string.Join(",", ConsoliAds.Instance.shownPlacements));

        Click("Play");
        Host.Run(6);
        Show("Play", "level select shown: " + Active("LSPanel") + ", main menu hidden: " + !Active("MMPanel"));

        Click("LevelSelect");
        Show("Level select", "level 1 open: " + Find("Level 1").GetComponent<Button>().interactable
            + ", level 2 open: " + Find("Level 2").GetComponent<Button>().interactable);

        Click("Level 1");
        Host.Run(2);
        Show("Loading", "loading panel shown: " + Active("Loading"));
        Host.Run(16);
        Show("Level 1", "scene " + Application.loadedLevel + " loaded, title: " + Find("Title").GetComponent<Text>().text);

        Host.Run(6);
        Show("Intro", "player camera on: " + Find("PlayerCamera").GetComponent<Camera>().enabled
            + ", tutorial panel open: " + Find("Tutorial_Intro_Panel").GetComponent<EasyTween>().IsObjectOpened()
            + ", time scale: " + Time.timeScale);

        Click("SkipTutorial");
        Host.Run(1);
        Show("Tutorial skipped", "in-game UI shown: " + Active("InGameUI"));

        var gm = Find("GameManager").GetComponent<GameManager>();
        // Resources are added straight through GameManager; 3 wood, 2 stone and 1 food are what
        // the fire craft and the Eat steps then use.
        gm.AddWood(3);
        gm.AddStone(2);
        gm.AddFood(1);
        Show("Gathered", "wood " + Text("Wood") + ", stone " + Text("Stone") + ", food " + Text("Food"));

        Click("InventoryButton");
        Show("Inventory", "panel open: " + Active("InventoryPanel") + ", in-game UI hidden: " + !Active("InGameUI"));

        Click("Craft Fire");
        // The requirements text spans several lines, so its newlines become commas to keep the
        // printed step on one line.
        Show("Fire selected", Text("C_Requirements").Replace("\n", ", "));
        Click("Craft");
        Host.Run(1);
        // The built fire is looked up by the name BonFire(Clone), which Unity gives an
        // instantiated copy of the BonFire prefab.
        Show("Fire crafted", "bonfire built: " + (GameObject.Find("BonFire(Clone)") != null)
            + ", wood " + Text("Wood") + ", stone " + Text("Stone") + ", inventory open: " + Active("InventoryPanel"));

        Host.Run(120, 0.1f);
        Show("Two minutes later", "hunger " + Find("Hunger").GetComponent<Slider>().value + ", thirst " + Find("Thirst").GetComponent<Slider>().value);
        Click("InventoryButton");
        Click("Eat");
        Show("Ate", "food " + Text("Food") + ", hunger " + Find("Hunger").GetComponent<Slider>().value
            + ", warning: \"" + Text("InventoryWarningText") + "\"");
        // Eat is pressed a second time so the printed food count and warning show what happens
        // after the first meal.
        Click("Eat");
        Show("Ate again", "food " + Text("Food") + ", warning: \"" + Text("InventoryWarningText") + "\"");
        Click("Close");
        Show("Inventory closed", "in-game UI shown: " + Active("InGameUI"));
    }

    static GameObject Find(string name) { return Host.FindAny(name); }

    /// <summary>
    /// activeInHierarchy is false for an object under an inactive parent, even when its own active
    /// flag is on.
    /// </summary>
    static bool Active(string name) { return Find(name).activeInHierarchy; }
    /// <summary>
    /// Assumes the named object carries a Text component.
    /// </summary>
    static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    static void Click(string name)
    {
        Host.Click(Find(name));
    }

    static void Show(string step, string what)
    {
        // Each step prints as "[step] what", one line per check.
        Console.WriteLine("[" + step + "] " + what);
    }
}
