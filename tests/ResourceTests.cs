/*
 * Checks resource counters, crafting recipes, consumables, saved state across reloads and world
 * pickups through the HUD and the inventory panel. PlayedLevelTest loads a scene, optionally runs
 * a hook, runs six seconds, skips the tutorial and caches the GameManager, inventory, UI
 * controller and player; ResourceTests calls Level first in every test except the popup test,
 * which needs no scene. Persistence tests call Level twice and read what the second load restored.
 * The static GameManager.isOpenWorld flag is set before each load to pick the mode. Most
 * assertions read counter text through Count rather than GameManager fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;
using Xunit;

/// <summary>A started level with the tutorial skipped, as a player would have it.</summary>
public abstract class PlayedLevelTest : EngineTest
{
    /// <summary>
    /// These are reassigned on every Level call, so after a reload they refer to the new scene's
    /// objects.
    /// </summary>
    protected GameManager GM; protected InventoryManager Inv; protected UIController UI; protected GameObject Player;

    /// <summary>
    /// beforeStart runs right after the scene loads and before the six-second run, so it can change
    /// the scene before the level begins.
    /// </summary>
    protected void Level(int n = 1, Action beforeStart = null)
    {
        Host.LoadScene(n);
        if (beforeStart != null) beforeStart();
        Host.Run(6);
        Click("SkipTutorial");
        Host.Step(0.05f);
        GM = Get<GameManager>("GameManager"); Inv = Get<InventoryManager>("Inventory");
        UI = Get<UIController>("UIController"); Player = Find("Player");
    }

    /// <summary>
    /// Reads the text of the named child under the "Counts" object. Names mostly match the resource
    /// ("Arrows" for arrows, "People" for kills).
    /// </summary>
    protected static string Count(string name) { return Find("Counts").transform.FindChild(name).GetComponent<Text>().text; }
    /// <summary>
    /// Find throws InvalidOperationException when nothing matches, so that case is reported as
    /// false.
    /// </summary>
    protected static bool Exists(string name) { try { return Find(name) != null; } catch (InvalidOperationException) { return false; } }
    /// <summary>
    /// Opens the inventory, selects the "Craft &lt;item&gt;" entry and presses Craft, in that
    /// order.
    /// </summary>
    protected static void Craft(string item) { Click("InventoryButton"); Click("Craft " + item); Click("Craft"); }
    protected vTopDownController Hp { get { return Player.GetComponent<vTopDownController>(); } }

    /// <summary>
    /// Runs creation inside Host.Build and hands back the object that the closure captured. add
    /// sets tags and components on the new object.
    /// </summary>
    protected static GameObject Box(string name, Vector3 pos, bool trigger, Action<GameObject> add)
    {
        GameObject go = null;
        Host.Build(() => { go = Make.Obj(name); go.transform.position = pos; Make.Collider<BoxCollider>(go, Vector3.one, trigger); add(go); });
        return go;
    }

    /// <summary>A water border just in front of the player, inside its interaction zone.</summary>
    protected static void NearWater()
    {
        // A 2 × 2 × 0.4 trigger at z 1.2 sits inside the player's interaction zone at the origin.
        // The 0.1 s run lets the player register it.
        Host.Build(() =>
        {
            var w = Make.Obj("Water_Border"); w.tag = "Water_Border";
            w.transform.position = new Vector3(0, 0, 1.2f);
            Make.Collider<BoxCollider>(w, new Vector3(2, 2, 0.4f), true);
        });
        Host.Run(0.1f);
    }
}

public class ResourceTests : PlayedLevelTest
{
    [Theory]
    [InlineData("Wood", "Wood")] [InlineData("Stone", "Stone")] [InlineData("Food", "Food")] [InlineData("Water", "Water")]
    [InlineData("Meds", "Meds")] [InlineData("AnimalSkin", "AnimalSkin")] [InlineData("Spear", "Spear")] [InlineData("Arrow", "Arrows")]
    public void Counters_AddAndRemoveShowInTheirText(string method, string text)
    {
        Level();
        // Calls Add<method> and Remove<method> by reflection, so each case needs a matching pair
        // on GameManager: 3 − 1 leaves "2".
        GM.GetType().GetMethod("Add" + method).Invoke(GM, new object[] { 3 });
        GM.GetType().GetMethod("Remove" + method).Invoke(GM, new object[] { 1 });
        Assert.Equal("2", Count(text));
    }

    [Fact]
    public void CashAndKills_Shown()
    {
        Level(); GM.AddCash(5); GM.EnemyKilled();
        // Kills show against a total of 5 on level 1.
        Assert.Equal("5$", Count("Cash")); Assert.Equal("1 / 5", Count("People"));
    }

    [Fact]
    public void OpenWorld_ResourcesAndPositionRestoredAtNextStart()
    {
        // Position and wood set on the first load of level 9 come back on the second load.
        GameManager.isOpenWorld = true; Level(9);
        Player.transform.position = new Vector3(3, 0, 5); GM.AddWood(4);
        Level(9);
        Assert.Equal("4", Count("Wood"));
        Assert.True(Vector3.Distance(new Vector3(3, 0, 5), Player.transform.position) < 0.01f);
        // Resets the static flag so later loads use level mode again. Level 1 then starts at the
        // origin.
        GameManager.isOpenWorld = false; Level(1);
        Assert.True(Player.transform.position.magnitude < 0.01f); // level 1's own spot
    }

    [Fact]
    public void InventoryPanel_OpensFillsAndCloses()
    {
        Level(); var gui = Get<GUIManager>("MinimapCamera");
        Click("InventoryButton");
        // Opening the inventory hides the in-game UI, disables the minimap GUIManager and locks
        // movement. Closing reverses all three.
        Assert.True(Inv.InventoryPanelRoot.activeSelf); Assert.False(UI.InGameUI.activeSelf); Assert.False(gui.enabled); Assert.True(Hp.LockMovement);
        Assert.Equal("Select Crafting Item...", Inv.C_Desc.text); Assert.Equal("Select Weapon...", Inv.W_Desc.text);
        Click("Craft Medicine"); Click("Weapon Bow");
        // Selecting Medicine lists its costs line by line, and selecting the bow fills the weapon
        // description.
        Assert.Equal("Animal Hide: 2\nWater: 1", Inv.C_Requirements.text); Assert.StartsWith("This is a Bow", Inv.W_Desc.text);
        Click("Close");
        Assert.False(Inv.InventoryPanelRoot.activeSelf); Assert.True(UI.InGameUI.activeSelf); Assert.True(gui.enabled); Assert.False(Hp.LockMovement);
    }

    [Fact]
    public void Crafting_FireAndShelterOnGroundOpenEndPoint()
    {
        // With both check flags set, the EndPoint opens only after a fire and a shelter have both
        // been built.
        Level(); Inv.ToCheckFire = Inv.ToCheckShelter = true;
        // These amounts exactly cover fire (2 wood, 1 stone) plus shelter (2 wood, 2 stone, 1
        // skin), so every counter ends at "0".
        GM.AddWood(4); GM.AddStone(3); GM.AddAnimalSkin(1);
        Craft("Fire");
        Assert.False(Inv.EndPoint.activeSelf); Assert.False(Inv.InventoryPanelRoot.activeSelf);
        Craft("Shelter");
        // Built from the origin, the bonfire lands at z 2 and the first shelter at z 4.
        Assert.Equal(new Vector3(0, 0, 2), Find("BonFire(Clone)").transform.position);
        Assert.Equal(new Vector3(0, 0, 4), Find("Shelter 0").transform.position);
        Assert.True(Inv.EndPoint.activeSelf);
        Assert.Equal("0", Count("Wood")); Assert.Equal("0", Count("Stone")); Assert.Equal("0", Count("AnimalSkin"));
    }

    [Theory]
    [InlineData("Fire", 2, 1, 0, 0, "Wood & Stone", "BonFire(Clone)", null)]
    [InlineData("Shelter", 2, 2, 1, 0, "Wood, Stone, & Animal Skin", "Shelter 0", null)]
    [InlineData("Medicine", 0, 0, 2, 1, "Animal Skin & Water", "Meds", "2")]
    [InlineData("Spear", 2, 2, 0, 0, "Wood & Stone", "Spear", "1")]
    [InlineData("Arrows", 1, 1, 0, 0, "Wood & Stone", "Arrows", "5")]
    [InlineData("Water", 0, 0, 1, 0, "Animal Skin", "Water", "1")]
    public void Recipe_WarnsWhenAnyPartShort_ThenTakesItsCost(string item, int wood, int stone, int skin, int water, string need, string product, string amount)
    {
        // Runs near water so the Water recipe is allowed. Costs are listed as wood, stone, animal
        // skin, water.
        Level(); NearWater();
        int[] cost = { wood, stone, skin, water };
        // Moves each counter to the target by adding the difference, which is negative when the
        // count must go down.
        Action<int[]> set = c => { GM.AddWood(c[0] - GM.woodCount); GM.AddStone(c[1] - GM.stoneCount); GM.AddAnimalSkin(c[2] - GM.AnimalSkinCount); GM.AddWater(c[3] - GM.Water); };
        Func<int> held = () => GM.woodCount + GM.stoneCount + GM.AnimalSkinCount + GM.Water;
        Click("InventoryButton"); Click("Craft " + item);
        // Each non-zero part is tried one short while the others are met. Example, Medicine (0, 0,
        // 2, 1): (0, 0, 1, 1) and then (0, 0, 2, 0) each warn and keep 2 held.
        for (int k = 0; k < 4; k++)
        {
            if (cost[k] == 0) continue;
            // Cloning keeps cost intact for later rounds and the final craft.
            var shortOne = (int[])cost.Clone(); shortOne[k]--;
            set(shortOne); Click("Craft");
            Assert.Equal("You need more " + need + " Resources.", Inv.WarningText.text);
            // A refused craft consumes nothing.
            Assert.Equal(shortOne.Sum(), held());
        }
        set(cost); Click("Craft");
        // The full cost is spent. The Water recipe's own product counts in held, so one water
        // remains.
        Assert.Equal(item == "Water" ? 1 : 0, held());
        // A null amount means the product is a spawned object found by name. Otherwise its counter
        // text is checked.
        if (amount == null) Assert.True(Exists(product)); else Assert.Equal(amount, Count(product));
    }

    [Fact]
    public void Spear_OnlyOneCarried()
    {
        Level(); GM.AddSpear(1); GM.AddWood(2); GM.AddStone(2);
        Craft("Spear");
        // With a spear already carried, crafting another is refused and wood and stone stay
        // unspent.
        Assert.Equal("1", Count("Spear")); Assert.Equal("2", Count("Wood")); Assert.Equal("2", Count("Stone"));
    }

    [Theory]
    [InlineData(4, true, "", 5)]
    [InlineData(5, true, "Player can only carry 5 Water Containers.", 5)]
    [InlineData(0, false, "Stand near a Water Source to Craft Water Containers.", 0)]
    public void Water_AtMost5_AndOnlyNearWater(int have, bool near, string warning, int after)
    {
        // Each case gives one animal skin. Success expects an empty warning.
        Level(); if (near) NearWater();
        GM.AddWater(have); GM.AddAnimalSkin(1);
        Craft("Water");
        // At 4 water, crafting makes 5. At 5 it is refused. Away from water, nothing is crafted.
        Assert.Equal(warning, Inv.WarningText.text); Assert.Equal(after.ToString(), Count("Water"));
    }

    [Fact]
    public void BuiltShelters_RebuiltAtTheirPlacesOnReload()
    {
        Level(); GM.AddWood(4); GM.AddStone(4); GM.AddAnimalSkin(2);
        // The second shelter is built after the player moves to x 10, so it lands at (10, 0, 4).
        // Shelters are named by build order.
        Craft("Shelter"); Player.transform.position = new Vector3(10, 0, 0); Craft("Shelter");
        Level();
        Assert.Equal(new Vector3(0, 0, 4), Find("Shelter 0").transform.position);
        Assert.Equal(new Vector3(10, 0, 4), Find("Shelter 1").transform.position);
    }

    [Theory]
    [InlineData(true, true)] [InlineData(false, false)] [InlineData(true, false)] [InlineData(false, true)]
    public void OpenWorldKeys_KeptApartFromLevelKeys(bool builtOpen, bool loadOpen)
    {
        // A shelter is crafted in one mode and the level reloaded in another. The shelter costs 2
        // wood, leaving 1.
        GameManager.isOpenWorld = builtOpen; Level(9);
        GM.AddWood(3); GM.AddStone(2); GM.AddAnimalSkin(1); Craft("Shelter");
        GameManager.isOpenWorld = loadOpen; Level(9);
        // A shelter comes back whenever both loads use the same mode. The leftover wood comes back
        // only when both are open-world.
        Assert.Equal(builtOpen == loadOpen, Exists("Shelter 0"));
        Assert.Equal(builtOpen && loadOpen ? "1" : "0", Count("Wood"));
    }

    [Fact]
    public void WeaponChoice_BowEquippedPanelClosed()
    {
        Level(); Click("InventoryButton"); Click("Weapon Bow"); Click("Equip");
        // Equipping the bow shows it and closes the panel.
        Assert.True(Player.GetComponent<PlayerScript>().Weapon_Bow.activeSelf); Assert.False(Inv.InventoryPanelRoot.activeSelf);
    }

    [Fact]
    public void Spear_NeedsOneToEquip()
    {
        // With no spear, Equip warns and leaves the panel open. After adding one, the same button
        // equips it and closes the panel.
        Level(); Click("InventoryButton"); Click("Weapon Spear"); Click("Equip");
        Assert.Equal("You need to craft a spear to equip it.", Inv.WarningText.text);
        var spear = Player.GetComponent<PlayerScript>().Weapon_Spear;
        Assert.False(spear.activeSelf); Assert.True(Inv.InventoryPanelRoot.activeSelf);
        GM.AddSpear(1); Click("Equip");
        Assert.True(spear.activeSelf); Assert.False(Inv.InventoryPanelRoot.activeSelf);
    }

    [Fact]
    public void Consumables_FoodWaterMedsRestoreAndAreUsedUp()
    {
        // Each item is stocked once against hunger and thirst at 50 and health at 90.
        Level(); UI.HungerSlider.value = UI.ThirstSlider.value = 50; Hp.currentHealth = 90;
        GM.AddFood(1); GM.AddWater(1); GM.AddMeds(1);
        Click("InventoryButton"); Click("Eat"); Click("Drink"); Click("Heal");
        // Food and water each raise their slider by 25. Meds restore health to 100, and the HUD
        // health slider matches.
        Assert.Equal(75, UI.HungerSlider.value); Assert.Equal(75, UI.ThirstSlider.value);
        Assert.Equal(100, Hp.currentHealth); Assert.Equal(100, Get<vHUDController>("HUD").healthSlider.value);
        Assert.Equal("0", Count("Food")); Assert.Equal("0", Count("Water")); Assert.Equal("0", Count("Meds"));
    }

    [Theory]
    [InlineData("Eat", false, "You do not have enough Food Resources.")]
    [InlineData("Drink", false, "You do not have enough Water Resources.")]
    [InlineData("Heal", false, "You do not have enough Med Resources.")]
    [InlineData("Eat", true, "Player is not Hungry...Stop feeding him.")]
    [InlineData("Drink", true, "Player is not Thirsty.")]
    [InlineData("Heal", true, "Player Health is Full.")]
    public void Consumable_RefusedWithWarning_WhenNoneOrNotNeeded(string button, bool stocked, string warning)
    {
        // At 95 the player counts as neither hungry nor thirsty, and health starts full at 100.
        Level(); UI.HungerSlider.value = UI.ThirstSlider.value = 95;
        if (stocked) { GM.AddFood(1); GM.AddWater(1); GM.AddMeds(1); }
        Click("InventoryButton"); Click(button);
        Assert.Equal(warning, Inv.WarningText.text);
        // Whether the item is missing or not needed, nothing is consumed and no value changes.
        Assert.Equal(stocked ? 3 : 0, GM.foodCount + GM.Water + GM.MedsCount);
        Assert.Equal(95, UI.HungerSlider.value); Assert.Equal(95, UI.ThirstSlider.value); Assert.Equal(100, Hp.currentHealth);
    }

    [Fact]
    public void OldCraftingPanel_BonfireDownOntoTerrain()
    {
        Level();
        var ic = Make.Obj("ItemCrafting").AddComponent<ItemCrafting>();
        ic.C_Title = Make.Text("T", ic.gameObject); ic.C_Desc = Make.Text("D", ic.gameObject); ic.C_Requirements = Make.Text("R", ic.gameObject);
        ic.BonFire = Inv.BonFire; ic.BonfireSpawnpoint = Make.Obj("Spot");
        // The spawn point is 3 units up, yet the bonfire ends at y 0, brought down to the ground.
        ic.BonfireSpawnpoint.transform.position = new Vector3(5, 3, 5);
        // Panel entry 1 shows the bonfire title and its wood and rock costs.
        ic.FillCraftingPanelText(1); ic.CraftBonFire();
        Assert.Equal("Bonfire:", ic.C_Title.text); Assert.Equal("Wood: 1\nRock: 1", ic.C_Requirements.text);
        Assert.Equal(new Vector3(5, 0, 5), Find("BonFire(Clone)").transform.position);
    }

    [Fact]
    public void Skinning_BarDrainsOnRelease_CompletesWithResources()
    {
        Level();
        Box("Body", new Vector3(1, 0, 0), true, b =>
        {
            b.tag = "Enemy";
            // A dead enemy with extraction enabled and its AI disabled. Skinning grants 2 skin and
            // 3 food.
            var ai = b.AddComponent<EnemyAI_Alternate>(); ai.enabled = false; ai.isDead = true; ai.EnableExtractResources = true;
            var ir = b.AddComponent<IncrementResources>(); ir.IncrementTheseResources = true; ir.AnimalSkin = 2; ir.Food = 3;
        });
        Host.Step(0.05f);
        Assert.True(Find("ExtractResources").activeSelf);
        var cr = Player.GetComponent<CollectResources>(); var bar = Get<Image>("SkinningBar");
        // Holding for one second fills half the bar.
        cr.SkinAnimal(true); Host.Run(1);
        Assert.Equal(0.5f, bar.fillAmount, 1);
        // Releasing drains the bar. Within 0.3 s it is hidden and no skin has been granted.
        cr.SkinAnimal(false); Host.Run(0.3f);
        Assert.False(bar.gameObject.activeSelf); Assert.Equal("0", Count("AnimalSkin"));
        // Holding for three seconds completes the skinning. The resources are added, the body is
        // removed and the button is hidden.
        cr.SkinAnimal(true); Host.Run(3);
        Assert.Equal("2", Count("AnimalSkin")); Assert.Equal("3", Count("Food"));
        Assert.False(Exists("Body")); Assert.False(Find("ExtractResources").activeSelf);
    }

    [Fact]
    public void Fishing_OnlyAFilledSliderGivesFood()
    {
        Level(); Fishing f = null;
        Host.Build(() =>
        {
            f = Make.Obj("FishingUI").AddComponent<Fishing>();
            // The slider parent is created inactive, with its fill starting at 0.
            f._Slider_Parent = Make.Obj("FishingSlider", f.gameObject, false);
            f._Slider_Image = Make.Obj("Fill", f._Slider_Parent).AddComponent<Image>(); f._Slider_Image.fillAmount = 0;
        });
        f.OnButtonDown(); Host.Run(4);
        Assert.True(f._Slider_Parent.activeSelf);
        // Releasing before success hides the slider and gives no food.
        f.OnButtonUp(); Host.Run(1);
        Assert.Equal("0", Count("Food")); Assert.False(f._Slider_Parent.activeSelf);
        f.OnButtonDown(); Host.Run(2.5f);
        Assert.True(f._Slider_Parent.activeSelf);
        Host.Run(7);
        // A hold kept up for 9.5 s in total ends in 2 food.
        Assert.Equal("2", Count("Food"));
    }

    [Fact]
    public void CollectResourcesFishing_FullBarGivesFood()
    {
        Level(); var cr = Player.GetComponent<CollectResources>();
        Host.Build(() =>
        {
            var bar = Make.Obj("FishingBar", UI.InGameUI, false).AddComponent<ProgressBar>();
            // The bar's completion event is wired to FishingComplete on CollectResources.
            bar.ProgressBarImage = bar.gameObject.AddComponent<Image>(); bar.SpeedValue = 0.5f;
            bar.TriggerProgressComplete_Events = new ProgressBar.TriggerEvents();
            bar.TriggerProgressComplete_Events.AddListener(cr.FishingComplete);
            cr.FishingProBar = bar;
        });
        // One second of holding followed by a release gives no food.
        cr.Fishing(true); Host.Run(1); cr.Fishing(false); Host.Run(2);
        Assert.Equal("0", Count("Food"));
        cr.Fishing(true); Host.Run(2.8f);
        // An unbroken 2.8 s hold completes the bar, adds 2 food and clears the isFishing animator
        // flag.
        Assert.Equal("2", Count("Food")); Assert.False(Player.GetComponent<Animator>().GetBool("isFishing"));
    }

    [Fact]
    public void AxeSwing_ChopsTreeAndMinesRock()
    {
        // The axe's hit window is opened before the targets appear, so both are struck as soon as
        // they overlap it.
        Level(); var ps = Player.GetComponent<PlayerScript>(); ps.Select_Axe(); ps.SetMeleeHittingTrue();
        // The tree at x 0.4 and the rock at x −0.4 both sit at z 1, within the swing.
        var tree = Box("Tree", new Vector3(0.4f, 1, 1), false, g => { g.tag = "Tree"; g.AddComponent<TreeHealth>().CurrentHealth = 2; });
        var rock = Box("Rock", new Vector3(-0.4f, 1, 1), false, g => { g.tag = "Rock"; g.AddComponent<StoneMine>()._stoneHealth = 1; });
        Host.Step(0.05f);
        // The tree's first hit halves it (2 → 1) without giving wood. The rock at health 1 gives
        // one stone and is hidden.
        Assert.Equal(0.5f, Get<Image>("TreeHealthSlider").fillAmount); Assert.Equal("0", Count("Wood"));
        Assert.Equal("1", Count("Stone")); Assert.False(rock.activeSelf);
        // Moving the tree out and back in gives a second contact. That fells it, adds one wood and
        // untags it.
        tree.transform.position = new Vector3(0, 0, 20); Host.Step(0.05f);
        tree.transform.position = new Vector3(0.4f, 1, 1); Host.Step(0.05f);
        Assert.Equal("1", Count("Wood")); Assert.Equal("Untagged", tree.tag);
        // The felled tree is hidden after 5.1 s.
        Host.Run(5.1f);
        Assert.False(tree.activeSelf);
    }

    [Fact]
    public void Fence_ChoppedGivesWoodSwitchesObjectsAndHides()
    {
        Level(); var gate = Make.Obj("Gate", null, false); var wall = Make.Obj("Wall");
        var ps = Player.GetComponent<PlayerScript>(); ps.Select_Axe(); ps.SetMeleeHittingTrue();
        FenceHealth fence = null;
        // The fence is built at z 20, out of reach, and only then moved into the swing.
        var post = Box("Fence", new Vector3(0, 0, 20), false, g =>
        {
            g.tag = "Fence"; fence = g.AddComponent<FenceHealth>();
            fence.FenceHealth1 = 2; fence.isIncrementWood = true;
            // The gate is switched on when this fence is chopped. The wall is switched off once
            // one fence has been chopped.
            fence.enableObject = new[] { gate }; fence.enableAfter = new[] { FenceHealth.EnableAfter.ThisFenceChopped }; fence.numberOfFences = new int[1];
            fence.disableobject = new[] { wall }; fence.disableAfter = new[] { FenceHealth.DisableAfter.NumberOfFencesChopped }; fence.numberOfFences1 = new[] { 1 };
        });
        post.transform.position = new Vector3(0, 1, 1); Host.Step(0.05f);
        // After the first hit the health slider shows 0.125 and the gate is still hidden.
        Assert.Equal(0.125f, Get<Image>("FenceHealthSlider").fillAmount); Assert.False(gate.activeSelf);
        post.transform.position = new Vector3(0, 0, 20); Host.Step(0.05f);
        post.transform.position = new Vector3(0, 1, 1); Host.Step(0.05f);
        Assert.Equal("1", Count("Wood")); Assert.True(gate.activeSelf); Assert.False(wall.activeSelf);
        Assert.Equal("Untagged", post.tag);
        // Once chopped and untagged, a further GetHit adds no wood.
        fence.GetHit(); Assert.Equal("1", Count("Wood"));
        Host.Run(5.1f);
        Assert.False(fence.gameObject.activeSelf);
    }

    [Fact]
    public void TentSpot_BuildsOnlyWithEnoughWoodAndStone()
    {
        Level(); var tent = Make.Obj("Tent", null, false); var need = Make.Obj("ItemsRequired", null, false);
        var text = Make.Text("itemsRequiredText", need);
        // The trigger sits at the origin, so the player starts inside it.
        var spot = Box("TentSpot", Vector3.zero, true, g =>
        {
            var rc = g.AddComponent<ResourcesCreator>(); rc.isTent = true; rc.activatorTags = new List<string> { "Player" };
            rc.requiredWood = 2; rc.requiredStones = 1; rc.tentObject = tent; rc.itemsRequiredUI = need;
            rc.enableObjects = new GameObject[0]; rc.disableObjects = new GameObject[0];
        });
        Host.Step(0.05f);
        // Without resources, entering shows the requirements panel with its text instead of
        // building. Leaving hides it.
        Assert.True(need.activeSelf); Assert.False(tent.activeSelf);
        Assert.Equal("Required Woods : 2 Required Rocks : 1", text.text);
        spot.transform.position = new Vector3(0, 0, 20); Host.Step(0.05f);
        Assert.False(need.activeSelf);
        GM.AddWood(2); GM.AddStone(1);
        spot.transform.position = Vector3.zero; Host.Step(0.05f);
        // With exactly 2 wood and 1 stone, re-entering shows the tent and spends both.
        Assert.True(tent.activeSelf); Assert.Equal("0", Count("Wood")); Assert.Equal("0", Count("Stone"));
    }

    [Fact]
    public void CashPickup_AddsCashHidesThenGone()
    {
        Level();
        var money = Box("Money", Vector3.zero, true, g => { g.AddComponent<MeshRenderer>(); Make.Audio(g).clip = Make.Clip("Coin"); g.AddComponent<MoneyScript>().amount = 50; });
        Host.Step(0.05f);
        // The pickup adds 50 cash, hides its renderer, disables its collider and plays its sound.
        // The object is gone after 2.1 s.
        Assert.Equal("50$", Count("Cash")); Assert.False(money.GetComponent<Renderer>().enabled);
        Assert.False(money.GetComponent<Collider>().enabled); Assert.True(money.GetComponent<AudioSource>().isPlaying);
        Host.Run(2.1f);
        Assert.False(Exists("Money"));
    }

    [Fact]
    public void ResourcePopup_OpensFadesAndCloses()
    {
        // The popup is created inactive, so activating it starts the tween. No level is loaded for
        // this test.
        var pop = Make.Obj("Popup", null, false); var tween = pop.AddComponent<EasyTween>();
        var img = pop.AddComponent<Image>(); pop.AddComponent<ResourceAddedUI>();
        pop.SetActive(true);
        Assert.True(tween.IsObjectOpened());
        Host.Run(0.6f);
        // By 0.6 s the popup has faded to zero alpha and the tween reports closed. 1.1 s later the
        // object is deactivated.
        Assert.Equal(0f, img.CanvasAlpha, 2); Assert.False(tween.IsObjectOpened());
        Host.Run(1.1f);
        Assert.False(pop.activeSelf);
        // Reactivating starts the popup afresh, nearly opaque again after 0.05 s.
        pop.SetActive(true); Host.Step(0.05f);
        Assert.True(img.CanvasAlpha > 0.8f);
    }
}
