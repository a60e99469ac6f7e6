/*
 * Drives the player's combat, targeting, swimming, crate carrying and interaction buttons through
 * a simulated scene and asserts on the results. Each test first calls Play, which starts level 1
 * and returns the player at the origin. It then builds fixtures with the static builders (enemies,
 * animals, tagged boxes, crates, a drop zone, a sight trigger), advances time with Host.Step or
 * Host.Run, and checks animator states, health, HUD element activity and player fields. Builders
 * run after Play because some of them look up scene objects such as the GameManager. Targets
 * placed at positive z are treated as in front of the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

/// <summary>The player's weapons, melee, gun, bow, blades, takedowns, targeting, water, crates and buttons.</summary>
public class PlayerTests : EngineTest
{
    /// <summary>Level 1 with the tutorial skipped, so the whole HUD is in play.</summary>
    static PlayerScript Play()
    {
        // Starts level 1 and presses SkipTutorial, then takes one short step so the scene
        // processes the click before the player script is fetched.
        StartLevel(1);
        Click("SkipTutorial");
        Host.Step(0.02f);
        return Get<PlayerScript>("Player");
    }

    /// <summary>
    /// Builds a complete enemy at (x, 0, z). Arrays are empty and event holders are fresh
    /// instances, so every field the AI reads is non-null. The forearm carries a small trigger box
    /// whose HitCheck reacts only to the "Player" tag.
    /// </summary>
    static EnemyAI_Alternate Enemy(float x, float z, int health = 100, bool detected = false, bool asleep = false)
    {
        var go = Make.Obj("Enemy");
        go.tag = "Enemy";
        Put(go.transform, x, z);
        Make.Audio(go);
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<AICharacterControl>();
        // With gravity off, the body stays at y 0 where Put placed it.
        go.AddComponent<Rigidbody>().useGravity = false;
        // Raising the center by one unit makes a default two-unit capsule span from the ground up
        // to y 2.
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<HealthManager>().health = health;
        go.AddComponent<HandToHandCombat>();
        go.AddComponent<MeleeWeapons>();
        go.AddComponent<RangedWeapons>();
        Make.Obj("MiniMapSprite", go).AddComponent<SpriteRenderer>();
        var ai = go.AddComponent<EnemyAI_Alternate>();
        // When asleep is set, the targeting test expects the animator and NavMeshAgent to stay
        // disabled until the enemy enters the player's sight.
        ai.Optimized_AI = asleep ? EnemyAI_Alternate.OPTIMIZED_AI.YES : EnemyAI_Alternate.OPTIMIZED_AI.NO;
        // Starting the enemy as already detected is what the damage and sleep tests vary.
        if (detected) ai.NPCState = EnemyAI_Alternate.NPC_STATE.Player_Detected;
        ai.rightforearm = Make.Obj("Forearm", go);
        Make.Collider<BoxCollider>(ai.rightforearm, Vector3.one * 0.2f, true);
        ai.rightforearm.AddComponent<HitCheck>().HitObjectTags = new List<string> { "Player" };
        ai.RootEnemyVision = Make.Obj("Vision", go);
        ai.bloodParticle = Host.Prefab(Make.Obj("Blood"));
        ai.getHitAudio = new[] { Make.Clip("Hurt") };
        ai.EnemyAttackSounds = new AudioClip[0];
        ai.instantiateObject = new GameObject[0];
        ai.partners = new GameObject[0];
        ai.ThisKilled = new EnemyAI_Alternate.TriggerEvents();
        ai.AllKilled = new EnemyAI_Alternate.TriggerEvents();
        ai.NoOfKilled = new EnemyAI_Alternate.TriggerEvents();
        return ai;
    }

    /// <summary>
    /// Builds a deer tagged NPC at (0, 0, z), linked to the scene's GameManager, with one safe
    /// point at (50, 0, 50).
    /// </summary>
    static AnimalScript Animal(float z)
    {
        var go = Make.Obj("Deer");
        go.tag = "NPC";
        Put(go.transform, 0, z);
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AICharacterControl>();
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<HealthManager>().health = 100;
        var a = go.AddComponent<AnimalScript>();
        a.gameManager = Get<GameManager>("GameManager");
        a.safePoints = new[] { Make.Obj("Safe").transform };
        a.safePoints[0].position = new Vector3(50, 0, 50);
        // All four fields share one empty array. Nothing is ever added to it.
        a.partners = a.instantiateObject = a.enableObject = a.disableobject = new GameObject[0];
        a.getHitAudio = new AudioClip[0];
        a.bloodParticle = Host.Prefab(Make.Obj("Blood"));
        return a;
    }

    /// <summary>
    /// Builds a tagged box collider at (0, 0, z). Tests choose the tag to trigger a reaction:
    /// Water, blockedArea, Water_Border or Shelter.
    /// </summary>
    static GameObject Box(string name, string tag, float z, Vector3 size, bool trigger)
    {
        var go = Make.Obj(name);
        go.tag = tag;
        Put(go.transform, 0, z);
        Make.Collider<BoxCollider>(go, size, trigger);
        return go;
    }

    static GameObject Crate(float z)
    {
        // The crate is solid rather than a trigger. Its gravity-free rigidbody keeps it at the
        // height Put gives it.
        var c = Box("D_Crate", "Untagged", z, Vector3.one, false);
        c.AddComponent<Rigidbody>().useGravity = false;
        return c;
    }

    /// <summary>
    /// Places a four-unit trigger zone at z 20 that needs the given number of crates. onFull is
    /// added to the enter events, and onLeft to the exit events only when one is given.
    /// </summary>
    static void CrateZone(int required, UnityAction onFull, UnityAction onLeft = null)
    {
        var zone = Box("DropZone", "Untagged", 20, Vector3.one * 4, true).AddComponent<DynamicObjectsZone>();
        zone.Requiredcrates = required;
        zone.crates = new List<GameObject>();
        zone.cars = new List<GameObject>();
        zone.TriggerEnterEvents = new DynamicObjectsZone.TriggerEvents();
        zone.TriggerEnterEvents.AddListener(onFull);
        zone.TriggerExitEvents = new DynamicObjectsZone.TriggerEvents();
        if (onLeft != null) zone.TriggerExitEvents.AddListener(onLeft);
    }

    /// <summary>The player's sight: a wide trigger with enemyInSight.</summary>
    static void Sight(PlayerScript ps)
    {
        var sight = Make.Obj("EnemySight", ps.gameObject);
        // A 30 by 30 trigger centered on the player reaches 15 units along x and z. The targeting
        // test relies on this: an enemy at (10, 10) is inside, one at (0, 40) is outside.
        Make.Collider<BoxCollider>(sight, new Vector3(30, 4, 30), true);
        sight.AddComponent<enemyInSight>().playerscript = ps;
    }

    /// <summary>
    /// Only x and z are set, so every placed object sits at y 0.
    /// </summary>
    static void Put(Component c, float x, float z) { c.transform.position = new Vector3(x, 0, z); }
    static string State(Component c) { return c.GetComponent<Animator>().CurrentState; }
    static int Health(Component c) { return c.GetComponent<HealthManager>().health; }
    static string Shown(string name) { return Get<Text>(name).text; }
    /// <summary>
    /// activeSelf reports the object's own flag, not whether a parent hides it.
    /// </summary>
    static bool On(string name) { return Find(name).activeSelf; }

    /// <summary>The target passes through the weapon in front of the player and out again.</summary>
    static void Swipe(Component target)
    {
        // Steps once at z 1.5, inside weapon reach, then once at z 6, outside it. Enter and exit
        // land in separate frames, so each call counts as one fresh contact.
        Put(target, 0, 1.5f);
        Host.Step(0.02f);
        Put(target, 0, 6);
        Host.Step(0.02f);
    }

    [Theory]
    [InlineData(0, "Attack")]
    [InlineData(1, "AxeAttack")]
    [InlineData(2, "SpearAttack")]
    [InlineData(3, "BowAttack")]
    public void WeaponButtons_ShowChosenWeaponAndItsButton(int weapon, string button)
    {
        var ps = Play();
        // Selecting the spear first means each case starts from a weapon other than hand combat.
        // The spear case selects the same weapon again.
        ps.Select_Spear();
        // Picks one of the four selectors by index and calls it.
        new System.Action[] { ps.Select_HandCombat, ps.Select_Axe, ps.Select_Spear, ps.Select_Bow }[weapon]();
        foreach (var b in new[] { "Attack", "AxeAttack", "SpearAttack", "BowAttack", "SpecialAttack", "Fire" })
            Assert.Equal(b == button, On(b));
        var meshes = new[] { ps.Weapon_Axe, ps.Weapon_Spear, ps.Weapon_Bow };
        // Hand combat (index 0) has no mesh, so mesh i belongs to weapon i + 1. For weapon 0, all
        // three meshes must be hidden.
        for (int i = 0; i < 3; i++) Assert.Equal(i + 1 == weapon, meshes[i].activeSelf);
    }

    [Fact]
    public void NextWeaponAndGun_ToggleTheirButtons()
    {
        var ps = Play();
        // The assertions show the cycle: hand to axe, then back to hand after the second call. The
        // axe adds SpecialAttack next to AxeAttack.
        ps.SelectNextWeapon();
        Assert.True(ps.Weapon_Axe.activeSelf && On("AxeAttack") && On("SpecialAttack") && !On("Attack"));
        ps.SelectNextWeapon();
        Assert.True(!ps.Weapon_Axe.activeSelf && !On("AxeAttack") && On("Attack"));
        // Equipping the gun swaps in Fire and hides both Attack and Crouch. A second call restores
        // them.
        ps.Equip_Unequip_Gun();
        Assert.True(ps.GunMesh.activeSelf && On("Fire") && !On("Attack") && !On("Crouch"));
        ps.Equip_Unequip_Gun();
        Assert.True(!ps.GunMesh.activeSelf && !On("Fire") && On("Attack") && On("Crouch"));
    }

    [Fact]
    public void Melee_AxeSwingHitsEnemy()
    {
        var ps = Play();
        ps.Select_Axe();
        // At z 6 the enemy is out of reach, so nothing is hit until it is moved in.
        var e = Enemy(0, 6);
        Click("AxeAttack");
        Host.Step(0.02f);
        Assert.Equal("MeleeA1", State(ps));
        // The hit window also switches on the axe's trail renderer.
        ps.SetMeleeHittingTrue();
        Assert.True(ps.Weapon_Axe.GetComponentInChildren<TrailRenderer>().enabled);
        Put(e, 0, 1.5f);
        Host.Step(0.02f);
        // One axe hit takes 50 of 100 health and makes the enemy detect the player.
        Assert.Equal(50, Health(e));
        Assert.True(e.playerDetected);
        ps.SetMeleeHittingFalse();
        // After 2.1 s the swing has ended and isAttacking is clear again.
        Host.Run(2.1f);
        Assert.Equal("Free Movement", State(ps));
        Assert.False(ps.isAttacking);
    }

    [Fact]
    public void SpearCombo_ChainsB1B2B3ThenRests()
    {
        var ps = Play();
        ps.Select_Spear();
        // Three clicks in a row step the combo through SpearAttackA, SpearAttackB and MeleeB3.
        foreach (var state in new[] { "SpearAttackA", "SpearAttackB", "MeleeB3" })
        {
            Click("SpearAttack");
            Host.Step(0.02f);
            Assert.Equal(state, State(ps));
        }
        // After 4.1 s without input, the combo has returned to free movement and left-stick input
        // is restored.
        Host.Run(4.1f);
        Assert.Equal("Free Movement", State(ps));
        Assert.True(ps.vtdc.receiveLeftStickInput);
    }

    [Fact]
    public void Gun_ShotHitsEnemyAhead()
    {
        var ps = Play();
        ps.Equip_Unequip_Gun();
        // The enemy stands straight ahead at z 8, on the line of fire.
        var e = Enemy(0, 8);
        ps.Firing();
        Host.Step(0.02f);
        Assert.Equal("Firing", State(ps));
        // The fire step is called directly. It deals 50 damage and plays the weapon's fireSound
        // once on the player's AudioSource.
        ps.WeaponFire();
        Assert.Equal(50, Health(e));
        Assert.Contains(ps.player_weapon.fireSound, ps.GetComponent<AudioSource>().OneShots);
        ps.StopFiring();
        Host.Step(0.02f);
        Assert.Equal("Free Movement", State(ps));
    }

    [Fact]
    public void Bow_SpendsArrowThatFliesAtTheNearestEnemy()
    {
        var ps = Play();
        // Bow aiming needs the sight trigger, because the arrow flies at the nearest enemy in
        // sight.
        Sight(ps);
        Get<GameManager>("GameManager").AddArrow(2);
        ps.Select_Bow();
        // (4, 6) is off the straight-ahead axis, so a hit shows the arrow steering to the target.
        var e = Enemy(4, 6);
        Host.Step(0.02f);
        Click("BowAttack");
        Host.Step(0.02f);
        Assert.Equal("BowAim", State(ps));
        ps.EnableArrowMesh();
        Assert.True(ps.Weapon_BowArrow.activeInHierarchy);
        // These four calls run in the order a full draw needs. They spend one of the two arrows
        // (the counter reads "1") and hide the arrow mesh again.
        ps.BowShootAndRelease();
        ps.BowWeaponShoot();
        ps.DisableArrowMesh();
        Assert.Equal("1", Shown("Arrows"));
        Assert.False(ps.Weapon_BowArrow.activeInHierarchy);
        Host.Run(0.5f);
        // An undetected target takes 25 from the arrow: 100 − 25 = 75.
        Assert.Equal(75, Health(e));
    }

    [Fact]
    public void Blades_ThrowHitsEnemyAndEndsAfterTwoSeconds()
    {
        var ps = Play();
        // The enemy gets 300 health so the 200 blade damage leaves it alive at 100.
        var e = Enemy(0, 6, 300);
        Host.Step(0.02f);
        ps.ThrowBladesStart();
        Host.Step(0.02f);
        Assert.Equal("ThrowBlades", State(ps));
        // While blades are being thrown, left-stick input is cut.
        Assert.False(ps.vtdc.receiveLeftStickInput);
        ps.ThrowBladesFire();
        Host.Run(0.5f);
        Assert.Equal(100, Health(e));
        // 0.5 + 1.6 = 2.1 s after the throw, the attack has ended by itself and movement is
        // restored.
        Host.Run(1.6f);
        Assert.False(ps.isAttacking);
        Assert.Equal("Free Movement", State(ps));
        Assert.True(ps.vtdc.receiveLeftStickInput);
    }

    [Theory]
    [InlineData(0f, 0f, "GetKnockOutAnim1", "Knockout", 5f)]
    [InlineData(-0.26f, 10f, "GetKnockOutAnim1", "Knockout", 5f)] // player turns to yaw 350: behind across 0/360
    [InlineData(0f, 180f, "GetCounterKnockOutAnim1", "CounterKnockout", 3f)]
    public void Takedown_KnockoutFromBehindCounterFromFront(float enemyX, float enemyYaw, string victim, string move, float time)
    {
        // All three cases put the enemy about 1.5 units ahead and differ only in its facing. Yaw 0
        // or 10 shows its back, which gives a knockout. Yaw 180 faces the player, which gives a
        // counter.
        var ps = Play();
        var e = Enemy(enemyX, 1.5f);
        e.transform.eulerAngles = new Vector3(0, enemyYaw, 0);
        Host.Step(0.02f);
        // One SelectNextWeapon call equips the axe, which is what shows the SpecialAttack button.
        ps.SelectNextWeapon();
        Click("SpecialAttack");
        Host.Step(0.02f);
        Assert.Equal(victim, State(e));
        Assert.Equal(move, State(ps));
        // During the takedown the victim's capsule collider is removed.
        Assert.Null(e.GetComponent<CapsuleCollider>());
        // The player stays in the move until time − 0.2 s and is free again by time + 0.1 s: 5 s
        // for a knockout, 3 s for a counter.
        Host.Run(time - 0.2f);
        Assert.Equal(move, State(ps));
        Host.Run(0.3f);
        Assert.Equal("Free Movement", State(ps));
        // The special-attack target is cleared when the move ends.
        Assert.Null(ps.saz.currentTarget);
    }

    [Fact]
    public void Targeting_WakesEnemiesInRangeAndTurnsToNearest()
    {
        var ps = Play();
        Sight(ps);
        // All three enemies start asleep. The sight trigger should wake only those within 15
        // units.
        var near = Enemy(-6, 0, asleep: true);
        var far = Enemy(10, 10, asleep: true);
        var away = Enemy(0, 40, asleep: true);
        Host.Step(0.02f);
        // Waking switches on the animator and NavMeshAgent and makes the rigidbody non-kinematic.
        Assert.True(near.GetComponent<Animator>().enabled && near.nma.enabled && !near.GetComponent<Rigidbody>().isKinematic);
        Assert.False(away.GetComponent<Animator>().enabled || away.nma.enabled);
        Assert.Equal(2, ps.enemiesInSight.Count);
        Assert.DoesNotContain(away.gameObject, ps.enemiesInSight);
        ps.CheckDistance();
        Assert.Same(near.gameObject, ps.currentFireTarget);
        // The nearest enemy lies straight along −x from the origin, so the player turns to yaw
        // 270.
        Assert.Equal(270f, ps.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Water_SwimBlendsInAndOutAndBlockedAreaShowsText()
    {
        var ps = Play();
        // The lake and cliff are solid boxes 20 units either side of the origin. The origin itself
        // touches neither.
        Box("Lake", "Water", 20, new Vector3(10, 2, 10), false);
        Box("Cliff", "blockedArea", -20, new Vector3(10, 2, 10), false);
        Put(ps, 0, 20);
        Host.Run(1);
        // After one second in water, the Swim float has blended fully to 1 and the shared static
        // EnemyInWater flag is set. Leaving water blends it back to 0 and clears the flag.
        Assert.Equal(1f, ps.GetComponent<Animator>().GetFloat("Swim"));
        Assert.True(GameManager.EnemyInWater);
        Put(ps, 0, 0);
        Host.Run(1);
        Assert.Equal(0f, ps.GetComponent<Animator>().GetFloat("Swim"));
        Assert.False(GameManager.EnemyInWater);
        Put(ps, 0, -20);
        Host.Step(0.02f);
        // Entering a blockedArea box shows the warning text, and leaving hides it again within one
        // step.
        Assert.True(On("BlockedAreaText"));
        Put(ps, 0, 0);
        Host.Step(0.02f);
        Assert.False(On("BlockedAreaText"));
    }

    [Fact]
    public void Crates_PickCarryAndDropIntoZone()
    {
        var ps = Play();
        int fired = 0;
        // The zone needs one crate and counts how often its enter events fire.
        CrateZone(1, () => fired++);
        var crate = Crate(1.5f);
        Host.Step(0.02f);
        // A crate within reach makes the Action button appear. Pressing it parents the crate to
        // the player and limits the player to walking.
        Assert.True(On("Action"));
        Click("Action");
        Assert.Same(ps.transform, crate.transform.parent);
        Assert.True(ps.vtdc.isWalkOnly);
        // While a crate is carried, melee does not start.
        ps.MeleeA1Start();
        Assert.False(ps.isAttacking);
        Put(ps, 0, 20);
        Host.Step(0.02f);
        // The carried crate moves with the player into the zone, but nothing fires until it is
        // dropped.
        Assert.Equal(0, fired);
        Click("Action");
        Host.Step(0.02f);
        Assert.Equal(1, fired);
        // Dropping the crate unparents it, fires the zone once, and clears both the dynamic-action
        // and walk-only flags.
        Assert.Null(crate.transform.parent);
        Assert.False(ps.inDynamicAction || ps.vtdc.isWalkOnly);
    }

    [Fact]
    public void InteractionButtons_WaterBorderAndShelter()
    {
        var ps = Play();
        // A 4-wide, 1-deep Water_Border named Fishing_Point at z 2 is in reach from the origin.
        // The shelter at z 30 is not.
        Box("Fishing_Point", "Water_Border", 2, new Vector3(4, 2, 1), true);
        Box("Hut", "Shelter", 30, Vector3.one * 3, true);
        Host.Run(0.1f);
        Assert.True(On("DrinkWaterButton") && On("FishingButton") && ps.isNearWater);
        Assert.False(On("UseShelter"));
        Put(ps, 0, 30);
        Host.Run(0.1f);
        // Standing at z 30, the player is away from water but at the shelter. Moving to z 10
        // leaves both behind.
        Assert.False(On("DrinkWaterButton") || On("FishingButton") || ps.isNearWater);
        Assert.True(On("UseShelter"));
        Put(ps, 0, 10);
        Host.Run(0.1f);
        Assert.False(On("UseShelter"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HitLandsOnlyInASwingAndOncePerCanBeHitWindow(bool animal)
    {
        var ps = Play();
        ps.Select_Axe();
        // The same checks run for an enemy and for an animal. Both start out of reach at z 6.
        Component target = animal ? (Component)Animal(6) : Enemy(0, 6);
        Host.Step(0.02f);
        Swipe(target);
        // A contact outside the hit window deals no damage.
        Assert.Equal(100, Health(target));
        ps.SetMeleeHittingTrue();
        Swipe(target);
        Swipe(target);
        // Two contacts in one window land only one 50-point hit.
        Assert.Equal(50, Health(target));
        Host.Run(0.4f);
        // After 0.4 s a new contact counts again, taking the second 50 down to 0.
        Swipe(target);
        Assert.Equal(0, Health(target));
    }

    [Fact]
    public void SpearWearBreaksTheSpearAtZero()
    {
        var ps = Play();
        // Adding one spear gives the count that breaking it takes back to "0".
        Get<GameManager>("GameManager").AddSpear(1);
        ps.Select_Spear();
        var e = Enemy(0, 6, 1000);
        Host.Step(0.02f);
        var wear = ps.Weapon_Spear.GetComponent<WeaponHealth>();
        wear.WeaponHealthValue = 20;
        ps.SetMeleeHittingTrue();
        Swipe(e);
        // Each spear hit costs 10 wear, so starting from 20 the spear survives the first hit.
        Assert.Equal(10, wear.WeaponHealthValue);
        Assert.True(ps.Weapon_Spear.activeSelf);
        Host.Run(0.4f);
        Swipe(e);
        // The second hit reaches 0 wear. The spear is hidden, the Attack button returns, the spear
        // count drops to "0", a warning appears, and wear resets to 100.
        Assert.False(ps.Weapon_Spear.activeSelf);
        Assert.True(On("Attack"));
        Assert.Equal("0", Get<UIController>("UIController").SpearCount_UI.GetComponent<Text>().text);
        Assert.Equal("Spear was destroyed... Craft a new one.", Shown("WarningText"));
        Assert.Equal(100, wear.WeaponHealthValue);
    }

    [Fact]
    public void FirstColliderOnTheRayTakesTheShot()
    {
        var ps = Play();
        // The deer at z 4 stands between the player and the enemy at z 8 on the line of fire.
        var deer = Animal(4);
        var e = Enemy(0, 8);
        Host.Step(0.02f);
        ps.WeaponFire();
        // Only the first collider on the ray takes the 50 damage. The enemy behind is untouched.
        Assert.Equal(50, Health(deer));
        Assert.Equal(100, Health(e));
        // An untagged wall at z 2 then takes the next shot, so the deer stays at 50.
        Box("Wall", "Untagged", 2, new Vector3(4, 4, 0.5f), false);
        ps.WeaponFire();
        Assert.Equal(50, Health(deer));
    }

    [Fact]
    public void BowWithoutArrowsWarnsAndShootsNothing()
    {
        var ps = Play();
        ps.Select_Bow();
        ps.BowWeaponShoot();
        Assert.Equal("Player is out of Arrows...Craft more.", Shown("WarningText"));
        Assert.Equal("0", Shown("Arrows"));
        // Find throws InvalidOperationException when nothing matches, which proves no arrow was
        // spawned.
        Assert.Throws<System.InvalidOperationException>(() => Find("Arrow(Clone)"));
    }

    /// <summary>An undetected target takes a fixed 25 (arrow) or 200 (blade), as the tests above show.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DetectedTargetTakesTheProjectilesOwnDamage(bool arrow)
    {
        var ps = Play();
        // Against a detected enemy, both projectiles deal 50: 300 → 250. This differs from the
        // fixed 25 and 200 for undetected targets.
        var e = Enemy(0, 6, 300, detected: true);
        Host.Step(0.02f);
        // An arrow is added in both cases. The blade case simply never uses it.
        Get<GameManager>("GameManager").AddArrow(1);
        if (arrow) ps.BowWeaponShoot(); else ps.ThrowBladesFire();
        Host.Run(0.5f);
        Assert.Equal(250, Health(e));
    }

    [Fact]
    public void ThrowEndCancelsTheFallbackEnd()
    {
        var ps = Play();
        // The first throw starts at 0. Calling ThrowBladesEnd at 1.5 s and starting again at 1.55
        // s puts the first throw's two-second fallback end inside the next one-second run.
        ps.ThrowBladesStart();
        Host.Run(1.5f);
        ps.ThrowBladesEnd();
        Host.Step(0.05f);
        ps.ThrowBladesStart();
        Host.Run(1);
        // Still attacking at 2.55 s shows the earlier fallback did not cut the second throw short.
        Assert.True(ps.isAttacking);
    }

    [Fact]
    public void DeadPlayerMakesNoTakedownAndTargetTurnsAlert()
    {
        var ps = Play();
        var e = Enemy(0, 1.5f);
        Host.Step(0.02f);
        // With 100 damage taken before the special attack, the tests expect no takedown. The
        // target goes to Alert and keeps its collider.
        ps.vtdc.CustomDamage(100);
        ps.SpecialAttack();
        Host.Step(0.02f);
        Assert.Equal("Alert", State(e));
        Assert.NotNull(e.GetComponent<CapsuleCollider>());
    }

    [Fact]
    public void DeadEnemiesDropOutOfTargeting()
    {
        var ps = Play();
        Sight(ps);
        var near = Enemy(0, 4);
        var far = Enemy(0, 8);
        Host.Step(0.02f);
        // The nearer enemy is killed while still in sight. Targeting must then skip it and drop it
        // from the sight list.
        near.GetHit(1000);
        ps.CheckDistance();
        Assert.Same(far.gameObject, ps.currentFireTarget);
        Assert.DoesNotContain(near.gameObject, ps.enemiesInSight);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeavingSightSleepsOnlyAnUndetectedEnemy(bool detected)
    {
        var ps = Play();
        Sight(ps);
        var e = Enemy(0, 5, detected: detected);
        Host.Step(0.02f);
        // At z 40 the enemy is outside the 15-unit reach of the sight trigger.
        Put(e, 0, 40);
        Host.Step(0.02f);
        Assert.Empty(ps.enemiesInSight);
        // Leaving sight disables the AI and agent only for an undetected enemy. A detected one
        // keeps running.
        Assert.Equal(detected, e.enabled && e.nma.enabled);
    }

    [Fact]
    public void NoMeleeWhileSwimming()
    {
        var ps = Play();
        Box("Lake", "Water", 20, new Vector3(10, 2, 10), false);
        Put(ps, 0, 20);
        Host.Run(1);
        // In water, neither melee start has any effect.
        ps.MeleeA1Start();
        ps.MeleeB1Start();
        Host.Step(0.02f);
        Assert.False(ps.isAttacking);
        Assert.Equal("Free Movement", State(ps));
    }

    [Fact]
    public void ZoneFiresOnlyOnTheExactCrateCount()
    {
        Play();
        int fired = 0, left = 0;
        CrateZone(2, () => fired++, () => left++);
        // The crates start outside the zone at z 40, 45 and 50, then are moved in one per step.
        var crates = new[] { Crate(40), Crate(45), Crate(50) };
        var seen = new List<int>();
        foreach (var c in crates)
        {
            Put(c.transform, 0, 20);
            Host.Step(0.02f);
            seen.Add(fired);
        }
        // The event fires when the count first reaches the required 2. It does not fire again at
        // 3.
        Assert.Equal(new[] { 0, 1, 1 }, seen);
        Put(crates[1].transform, 0, 45);
        Put(crates[2].transform, 0, 50);
        Host.Step(0.02f);
        // Removing two crates in the same step fires the exit events once.
        Assert.Equal(1, left);
        Put(crates[2].transform, 0, 20);
        Host.Step(0.02f);
        // Bringing one crate back restores the exact count of 2 and fires the enter events a
        // second time.
        Assert.Equal(2, fired);
    }

    [Theory]
    [InlineData("Fishing_Point", true, false)]
    [InlineData("Shore", false, false)]
    public void FishingNeedsFishingPointAndNoEnemyInWater(string border, bool enemyInWater, bool fishing)
    {
        var ps = Play();
        // EnemyInWater is static, so each case sets it explicitly rather than relying on what
        // earlier tests left behind.
        GameManager.EnemyInWater = enemyInWater;
        Box(border, "Water_Border", 2, new Vector3(4, 2, 1), true);
        Host.Run(0.1f);
        // Any Water_Border shows the drink button. Neither case allows fishing: one is a
        // Fishing_Point with an enemy in the water, the other is a border named Shore.
        Assert.True(On("DrinkWaterButton") && ps.isNearWater);
        Assert.Equal(fishing, On("FishingButton"));
    }

    [Fact]
    public void DeadHarvestableEnemyOffersExtractionNotATakedown()
    {
        var ps = Play();
        var e = Enemy(0, 6);
        e.EnableExtractResources = true;
        Host.Step(0.02f);
        // The enemy is killed at z 6, then moved within reach.
        e.GetHit(1000);
        Put(e, 0, 1.5f);
        Host.Step(0.02f);
        Assert.True(On("ExtractResources"));
        Assert.Null(ps.saz.currentTarget);
        // For a dead enemy with extraction enabled, the player gets the ExtractResources button
        // and a dead target for CollectResources instead of a takedown target.
        Assert.Same(e.gameObject, ps.GetComponent<CollectResources>().CurrentDeadTarget);
        Put(e, 0, 6);
        Host.Step(0.02f);
        Assert.False(On("ExtractResources"));
    }
}
