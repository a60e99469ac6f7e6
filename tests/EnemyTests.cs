/*
 * Drives level 1 through the simulated host to check how enemies, animals, pedestrians and
 * waypoint walkers react to the player at the origin. Helpers build each actor inside Host.Build:
 * Npc wires an EnemyAI_Alternate to a HitCheck fist plus a sword or gun, Vision adds a trigger box
 * under RootEnemyVision, Animal builds an AnimalScript and Walker a RunCirclesNavMesh. Tests then
 * advance time with Host.Step or Host.Run, or move the player by setting the top-down controller's
 * input, and assert health, tags, events, texts and positions. Every test calls StartLevel(1)
 * before building, since the helpers look up level objects such as the player and GameManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using AT = EnemyAI_Alternate.ATTACK_TYPE;
using Sight = PlayerDetectedAnimal.VisionType;

/// <summary>Enemies and animals in level 1, with the player at the origin.</summary>
public class EnemyTests : EngineTest
{
    /// <summary>
    /// Looked up on every use, so it refers to the player of the level most recently started.
    /// </summary>
    static vTopDownController Motor { get { return Get<vTopDownController>("Player"); } }

    /// <summary>
    /// An NPC as a level lays one out, at z facing -z: its fist on the right forearm, and a sword
    /// or a gun under it when its attack type needs one.
    /// </summary>
    static EnemyAI_Alternate Npc(AT type, float z, bool detected = true)
    {
        EnemyAI_Alternate ai = null;
        Host.Build(() =>
        {
            var go = Make.Obj("Npc");
            go.tag = "Enemy";
            go.transform.position = new Vector3(0, 0, z);
            // Yaw 180 turns the NPC to face -z, towards the player when z is positive, so a local
            // +z offset under it lands at a smaller world z.
            go.transform.eulerAngles = new Vector3(0, 180, 0);
            go.AddComponent<Animator>();
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<AICharacterControl>();
            go.AddComponent<ThirdPersonCharacter>();
            Make.Audio(go);
            go.AddComponent<HealthManager>().health = 100;
            Make.Collider<CapsuleCollider>(go, Vector3.one, false).center = Vector3.up;
            var fists = go.AddComponent<HandToHandCombat>();
            fists.Hand2Hand_AttackRange = 2.5f;
            fists.Hand2Hand_Attack_Speed = 0.5f;
            go.AddComponent<MeleeWeapons>();
            go.AddComponent<RangedWeapons>();
            Make.Obj("MiniMapSprite", go).AddComponent<SpriteRenderer>();
            ai = go.AddComponent<EnemyAI_Alternate>();
            ai.Current_Attack_Type = type;
            ai.Optimized_AI = EnemyAI_Alternate.OPTIMIZED_AI.NO;
            // With detected left true, the NPC starts out already hunting the player; tests that
            // check detection pass false.
            if (detected) ai.NPCState = EnemyAI_Alternate.NPC_STATE.Player_Detected;
            ai.getHitAudio = new[] { Make.Clip("Hurt") };
            ai.EnemyAttackSounds = new AudioClip[0];
            ai.bloodParticle = Host.Prefab(Make.Obj("Blood"));
            ai.instantiateObject = new GameObject[0];
            ai.partners = new GameObject[0];
            ai.MiniMapSpriteAfterDeath = new Sprite();
            ai.ThisKilled = new EnemyAI_Alternate.TriggerEvents();
            ai.AllKilled = new EnemyAI_Alternate.TriggerEvents();
            ai.NoOfKilled = new EnemyAI_Alternate.TriggerEvents();
            ai.RootEnemyVision = Make.Obj("RootEnemyVision", go);
            // The forearm always carries a 5-damage Hand2Hand HitCheck, which is why a HandToHand
            // NPC takes the player from 100 to 95.
            ai.rightforearm = Part("RightForearm", go, new Vector3(0.3f, 0.8f, 0.7f), new Vector3(0.3f, 0.3f, 0.6f));
            Hit(ai.rightforearm, ai, HitCheck.AttackType.Hand2Hand, 5);
            if (type == AT.MeleeWeapon)
            {
                // The sword hangs under the forearm, so its box moves with the arm; its 10 damage
                // gives the 90 expected for MeleeWeapon.
                var sword = Hit(Part("Sword", ai.rightforearm, new Vector3(0, 0, 0.5f), new Vector3(0.2f, 0.2f, 0.8f)), ai, HitCheck.AttackType.MeleeWeapon, 10);
                sword.hasWeapon = true;
                sword.Weapon_Attack_Range = 2.5f;
                sword.Weapon_ReHit_Time = 0.5f;
                sword.MeleeWeapon_Animation = new[] { "SwordA", "SwordB" };
            }
            if (type == AT.RangedWeapon)
            {
                var gun = Make.Obj("Rifle", ai.rightforearm).AddComponent<WeaponScript>();
                gun.transform.localPosition = new Vector3(0, 0, 0.4f);
                gun.hasWeapon = true;
                gun.attack_Per_Busts = 1;
                gun.Weapon_Attack_Range = 2.5f;
                gun.ArrowMesh = Host.Prefab(Make.Obj("Bullet"));
                Make.Collider<BoxCollider>(gun.ArrowMesh, new Vector3(0.1f, 0.1f, 0.4f), true);
                gun.ArrowMesh.AddComponent<Rigidbody>().useGravity = false;
                gun.ArrowMesh.AddComponent<Arrows>();
            }
        });
        return ai;
    }

    /// <summary>
    /// Boxes are triggers unless trigger is false, as for the car and the water, which the tests
    /// build as solid colliders.
    /// </summary>
    static GameObject Part(string name, GameObject parent, Vector3 at, Vector3 size, bool trigger = true)
    {
        var go = Make.Obj(name, parent);
        go.transform.localPosition = at;
        Make.Collider<BoxCollider>(go, size, trigger);
        return go;
    }

    static HitCheck Hit(GameObject go, EnemyAI_Alternate ai, HitCheck.AttackType kind, int damage)
    {
        var h = go.AddComponent<HitCheck>();
        h.Attack_Type = kind;
        h.eai = ai;
        h.HitObjectTags = new List<string> { "Player" };
        h.damage = damage;
        return h;
    }

    /// <summary>A vision trigger of the NPC, a 3 x 2 x 6 box centred z in front of it.</summary>
    static PlayerDetectedAnimal Vision(EnemyAI_Alternate ai, Sight type, float z)
    {
        PlayerDetectedAnimal eye = null;
        ai.UseEnemyVision = true;
        Host.Build(() =>
        {
            eye = Part(type.ToString(), ai.RootEnemyVision, new Vector3(0, 1, z), new Vector3(3, 2, 6)).AddComponent<PlayerDetectedAnimal>();
            eye.visionType = type;
            eye.parentEnemyObject = ai.gameObject;
            // caughtText is built with false passed to Make.Obj, and CameraSight_FailsLevel
            // expects it active once the camera has seen the player.
            eye.caughtText = Make.Obj("CaughtText", null, false);
        });
        return eye;
    }

    static AnimalScript Animal(float z, GameObject partner = null, Transform safe = null)
    {
        AnimalScript a = null;
        Host.Build(() =>
        {
            var go = Make.Obj("Deer");
            go.tag = "Animal";
            go.transform.position = new Vector3(0, 0, z);
            go.AddComponent<Animator>();
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<AICharacterControl>();
            Make.Audio(go);
            go.AddComponent<HealthManager>().health = 100;
            Make.Collider<CapsuleCollider>(go, Vector3.one, false).center = Vector3.up;
            a = go.AddComponent<AnimalScript>();
            a.gameManager = Get<GameManager>("GameManager");
            a.safePoints = new[] { safe };
            a.agentSpeed = 4;
            // A null partner converts to false, giving an empty array rather than an array holding
            // one null.
            a.partners = partner ? new[] { partner } : new GameObject[0];
            a.getHitAudio = new AudioClip[0];
            a.bloodParticle = Host.Prefab(Make.Obj("Blood"));
            a.instantiateObject = a.enableObject = a.disableobject = new GameObject[0];
        });
        return a;
    }

    static void StepUntil(Func<bool> done)
    {
        // Steps 0.05 s at a time for at most 200 steps (10 simulated seconds), stopping as soon as
        // done holds, and fails the test if it never does.
        for (int i = 0; i < 200 && !done(); i++) Host.Step(0.05f);
        Assert.True(done());
    }

    /// <summary>The player walks along +z (direction 1) or -z (-1) for the given time, by its stick.</summary>
    static void Walk(float seconds, float direction = 1)
    {
        Motor.input = new Vector2(0, direction);
        Host.Run(seconds);
        Motor.input = Vector2.zero;
    }

    /// <summary>
    /// Expected health is 100 minus the part that lands: 5 for the fist, 10 for the sword, and 20
    /// for a bullet, the per-shot loss that RangedBurst_RefillsAfterReload also shows.
    /// </summary>
    [Theory]
    [InlineData(AT.HandToHand, 95)]
    [InlineData(AT.MeleeWeapon, 90)]
    [InlineData(AT.RangedWeapon, 80)]
    public void DetectedNpcInRange_HitsPlayer(AT type, float health)
    {
        StartLevel(1);
        var ai = Npc(type, 2.2f);
        // Waits until the NPC's Animator has a trigger set, taken as the start of an attack, or
        // until the player is already hurt.
        StepUntil(() => ai.GetComponent<Animator>().Triggers.Count > 0 || Motor.currentHealth < 100);
        ai.SetMeleeHittingTrue(); // the attack animation's event
        Walk(0.3f); // into the swing
        Assert.Equal(health, Motor.currentHealth);
    }

    [Fact]
    public void RangedBurst_RefillsAfterReload()
    {
        StartLevel(1);
        var gun = Npc(AT.RangedWeapon, 2.2f).GetComponentInChildren<WeaponScript>();
        gun.attack_Per_Busts = 2;
        gun.Weapon_Reload_Time = 1;
        // With a burst of 2, both shots land within 0.5 s: the burst count falls to 0 and health
        // from 100 to 60, so 20 a shot; after the 1 s reload two more shots take it to 20.
        Host.Run(0.5f);
        Assert.Equal(0, gun.attack_Per_Busts);
        Assert.Equal(60, Motor.currentHealth);
        Host.Run(1);
        Assert.Equal(20, Motor.currentHealth);
    }

    [Fact]
    public void GetHit_HurtsAndDetects_SecondHitKillsAndRemoves()
    {
        StartLevel(1);
        var ai = Npc(AT.HandToHand, 4, false);
        int killed = 0;
        ai.ThisKilled.AddListener(() => killed++);
        Host.Step(0.05f);
        ai.GetHit(60);
        Assert.Equal(40, ai.GetComponent<HealthManager>().health);
        Assert.True(ai.playerDetected);
        Assert.Single(ai.GetComponent<AudioSource>().OneShots);
        Assert.NotNull(Find("Blood(Clone)"));
        ai.GetHit(60);
        Assert.Equal(1, killed);
        // The People text shows kills over the level's enemy count, 1 of 5 for level 1.
        Assert.Equal("1 / 5", Get<Text>("People").text);
        Assert.Same(ai.MiniMapSpriteAfterDeath, ai.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.Equal("Untagged", ai.tag);
        // The tag and minimap sprite change at once, but the object is destroyed only after about
        // 5 s, when ai == null turns true.
        Host.Run(5.1f);
        Assert.True(ai == null);
    }

    [Fact]
    public void KillEvents_FireOnlyOnTheExactKill()
    {
        StartLevel(1);
        Get<GameManager>("GameManager").levelEnemies = 3;
        string log = "";
        var npcs = new[] { 4f, 6f, 8f }.Select(z => Npc(AT.HandToHand, z, false)).ToArray();
        foreach (var n in npcs)
        {
            n.NoKilled = 2;
            n.ThisKilled.AddListener(() => log += "T");
            n.NoOfKilled.AddListener(() => log += "N");
            n.AllKilled.AddListener(() => log += "A");
        }
        Host.Step(0.05f);
        // With levelEnemies 3 and NoKilled 2: the first kill logs T, the second fires NoOfKilled
        // before ThisKilled (NT), the third AllKilled before ThisKilled (AT); each | marks one
        // GetHit call.
        foreach (var n in npcs) { n.GetHit(100); log += "|"; }
        npcs[2].GetHit(100); // a dead NPC hit again counts no more
        Assert.Equal("T|NT|AT|", log);
        Assert.Equal("3 / 3", Get<Text>("People").text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CallGetHitOrCar_KillsNpc(bool car)
    {
        StartLevel(1);
        var ai = Npc(AT.HandToHand, 4, false);
        Host.Step(0.05f);
        if (car)
        {
            // The car box starts 8 units along x from the NPC at x 0 and moves at -10 per second,
            // so in both cases the NPC must still live at 0.5 s and be dead by 1 s.
            var body = Part("Car", null, new Vector3(8, 1, 4), new Vector3(2, 2, 2), false).AddComponent<Rigidbody>();
            body.tag = "PlayerCar";
            body.useGravity = false;
            body.velocity = new Vector3(-10, 0, 0);
        }
        else ai.CallGetHit();
        Host.Run(0.5f);
        Assert.False(ai.isDead);
        Host.Run(0.5f);
        Assert.True(ai.isDead);
    }

    [Fact]
    public void FrontVision_SeesPlayer_NpcChasesAndAlertsPartner()
    {
        StartLevel(1);
        var ai = Npc(AT.HandToHand, 5, false);
        var partner = Npc(AT.HandToHand, 9, false);
        ai.partners = new[] { partner.gameObject };
        partner.partners = new[] { ai.gameObject };
        ai.DetectedSpeed = 3.5f;
        // Partners are linked both ways and set to alert once the player is detected, so one
        // vision trigger seeing the player must also set partner.playerDetected.
        ai.alertPartnersAfter = partner.alertPartnersAfter = EnemyAI_Alternate.AlertPartnersAfter.PlayerDetected;
        // The NPC at z 5 faces -z, so a box 2 ahead is centred at world z 3 and, 6 long, spans z 0
        // to 6, reaching the player at the origin.
        var eye = Vision(ai, Sight.FrontVision, 2);
        Host.Run(1);
        var player = Find("Player").transform;
        Assert.True(ai.playerDetected && partner.playerDetected);
        Assert.Same(player, ai.GetComponent<AICharacterControl>().target);
        Assert.Same(player, partner.GetComponent<AICharacterControl>().target);
        Assert.False(eye.gameObject.activeSelf);
        Assert.True(ai.transform.position.z < 4);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void RearVision_IgnoresCrouchedPlayer(bool crouch, bool detected)
    {
        StartLevel(1);
        Motor.crouch = crouch;
        var ai = Npc(AT.HandToHand, -2, false); // its back to the player
        // At z -2 facing -z, a box 1.5 behind is centred at world z -0.5 and spans -3.5 to 2.5,
        // covering the player; a crouched player must still go unseen.
        Vision(ai, Sight.RearVision, -1.5f);
        Host.Run(0.5f);
        Assert.Equal(detected, ai.playerDetected);
    }

    [Fact]
    public void CameraSight_FailsLevel()
    {
        StartLevel(1);
        var ai = Npc(AT.HandToHand, 5, false);
        var eye = Vision(ai, Sight.Camera, 2);
        // The Camera vision type fails the level rather than starting a chase: the caught text and
        // failed panel come on within 2 s.
        Host.Run(2);
        Assert.True(eye.caughtText.activeSelf);
        Assert.True(Find("LevelFailedPanel").activeSelf);
    }

    [Fact]
    public void PlayerHitsAnimal_ItFleesAndPartnerPanics()
    {
        StartLevel(1);
        var safe = Make.Obj("SafePoint").transform;
        safe.position = new Vector3(8, 0, 3);
        var partner = Animal(6);
        // The deer at z 2.6 is within the axe swing during the 0.2 s walk; its partner at z 6 is
        // out of reach and is only alerted.
        var deer = Animal(2.6f, partner.gameObject, safe);
        var radar = Make.Obj("radarSprite", deer.gameObject);
        radar.AddComponent<SpriteRenderer>();
        deer.levelFailIfKilled = true;
        var ps = Get<PlayerScript>("Player");
        ps.Select_Axe();
        ps.SetMeleeHittingTrue(); // the swing's animation event
        Walk(0.2f);
        // The axe takes 50 of the deer's 100 health, so the later GetHit(50) kills it.
        Assert.Equal(50, deer.GetComponent<HealthManager>().health);
        Assert.True(partner.animator.GetBool("PanicStand"));
        // Within 3 s the deer must come within 1 unit of its safe point at (8, 0, 3) and stop
        // running, and the level must not fail while it lives.
        Host.Run(3);
        Assert.True(Vector3.Distance(deer.transform.position, safe.position) < 1);
        Assert.False(deer.isRunToSafe);
        Assert.False(Find("LevelFailedPanel").activeSelf);
        deer.GetHit(50);
        Assert.True(deer.isDead);
        Assert.False(radar.activeSelf);
        // Killing a deer flagged levelFailIfKilled opens the failed panel only after a delay of
        // about 1 s.
        Host.Run(1.1f);
        Assert.True(Find("LevelFailedPanel").activeSelf);
    }

    [Theory]
    [InlineData(true, 85)]
    [InlineData(false, 100)]
    public void AnimalAttack_BitesOnlyInHittingWindow(bool swing, float health)
    {
        StartLevel(1);
        var wolf = Npc(AT.HandToHand, 2.2f);
        wolf.rightforearm.GetComponent<HitCheck>().HitObjectTags.Clear(); // only the jaw bites
        Host.Build(() =>
        {
            var jaw = Part("Jaw", wolf.gameObject, new Vector3(0, 1, 0.9f), new Vector3(0.4f, 0.4f, 0.6f)).AddComponent<AnimalAttack>();
            jaw.wai = wolf;
            jaw.HitObjectTags = new List<string> { "Player" };
            jaw.damage = 15;
        });
        StepUntil(() => wolf.GetComponent<Animator>().Triggers.Count > 0);
        // With the forearm's tags cleared, only the jaw's 15 damage can land: 100 to 85 inside the
        // hitting window, 100 untouched without SetMeleeHittingTrue.
        if (swing) wolf.SetMeleeHittingTrue();
        Walk(0.3f);
        Assert.Equal(health, Motor.currentHealth);
    }

    static RunCirclesNavMesh Walker(bool loop)
    {
        RunCirclesNavMesh r = null;
        Host.Build(() =>
        {
            var go = Make.Obj("Walker");
            go.transform.position = new Vector3(0, 0, 20);
            go.AddComponent<Rigidbody>().useGravity = false;
            r = go.AddComponent<RunCirclesNavMesh>();
            r.nma = go.AddComponent<NavMeshAgent>();
            r.aicc = go.AddComponent<AICharacterControl>();
            r.speed = 5;
            r.repeatWaypoints = loop;
            r.waypoint = new[] { 0, 4, 8 }.Select(x => Part("Waypoint", null, new Vector3(x, 0, 20), Vector3.one)).ToArray();
        });
        return r;
    }

    [Fact]
    public void Waypoints_LoopAround()
    {
        StartLevel(1);
        var r = Walker(true);
        string seen = "";
        for (int i = 0; i < 160; i++)
        {
            Host.Step(0.05f);
            // Appends an index only when it differs from the last one recorded, so the string
            // lists the waypoints headed for in turn: 1, 2, then round to 0 and 1 when looping.
            if (!seen.EndsWith(r.currentWaypoint.ToString())) seen += r.currentWaypoint;
        }
        Assert.Equal("1201", seen);
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void OneWay_EndsFrozen_Destroyed_OrAtStopPoint(bool destroy, bool stop)
    {
        StartLevel(1);
        var r = Walker(false);
        r.allowStop = stop;
        r.stopWaypoint = 2;
        Host.Step(0.05f);
        r.destroy = destroy; // Start clears it: a caller sets it on the way
        Host.Run(stop ? 2 : 5);
        if (destroy) { Assert.True(r == null); return; }
        // Unless destroyed, the walker ends at x 7, one unit short of the last waypoint at x 8,
        // and disabled; it is left kinematic unless it halted at the stop waypoint.
        Assert.Equal(new Vector3(7, 0, 20), r.transform.position);
        Assert.False(r.enabled);
        Assert.Equal(!stop, r.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void Pedestrians_PlacedInRange_PooledOutOfRange_BackFromEnemyInWater()
    {
        StartLevel(1);
        var prefab = Npc(AT.HandToHand, 0, false);
        // This NPC becomes the prefab the NodeManager pools, retagged Pedestrian and given
        // EnemyDetection and PedestrianBehaviour after Host.Prefab.
        Host.Prefab(prefab.gameObject);
        prefab.tag = "Pedestrian";
        prefab.UseEnemyVision = true;
        prefab.gameObject.AddComponent<EnemyDetection>();
        var walk = prefab.gameObject.AddComponent<PedestrianBehaviour>();
        walk.speed = 1.5f;
        walk.nmaStoppingDistance = 0.5f;
        Host.Build(() =>
        {
            var range = Part("Range", Find("Player"), Vector3.zero, new Vector3(20, 4, 20));
            // Layer 2 is Ignore Raycast, so rays cast with the default mask pass through this 20 x
            // 20 range trigger around the player.
            range.layer = 2;
            range.AddComponent<enemyInSight>().playerscript = Get<PlayerScript>("Player");
            var nodes = Make.Obj("Nodes").AddComponent<NodeManager>();
            nodes.objectsToPool = new[] { prefab.gameObject };
            nodes.amountToPool = 1;
            // Two PedestrianNode boxes at x 0 and 6, z 8, inside the range: the pooled pedestrian
            // must appear 1 to 2 units from its parent node, heading for a different node.
            foreach (var x in new[] { 0f, 6f }) Part("Node", nodes.gameObject, new Vector3(x, 0, 8), Vector3.one).tag = "PedestrianNode";
        });
        Host.Run(1);
        var ped = Find("Npc(Clone)").GetComponent<PedestrianBehaviour>();
        Assert.True(ped.gameObject.activeSelf);
        Assert.NotSame(ped.ParentNode, ped.currentTargetNode);
        Assert.InRange(Vector3.Distance(ped.transform.position, ped.ParentNode.transform.position), 1, 2);
        // Walking back along -z for 2 s carries the range off the pedestrian, which must be
        // pooled, lose its parent node and leave enemiesInSight; walking forward brings it back.
        Walk(2, -1);
        Assert.False(ped.gameObject.activeSelf);
        Assert.Null(ped.ParentNode);
        Assert.Empty(Get<PlayerScript>("Player").enemiesInSight);
        Walk(2);
        Assert.True(ped.gameObject.activeSelf);

        var ai = ped.GetComponent<EnemyAI_Alternate>();
        // A hit disables the walking script; the water box at the origin must then, within 0.2 s,
        // restore the Pedestrian tag, clear detection and send the NPC to its parent node, and
        // walking resumes within 4 s.
        ai.GetHit(10);
        Assert.False(ped.enabled);
        Part("Water", null, Vector3.zero, new Vector3(4, 2, 4), false).tag = "Water";
        Host.Run(0.2f);
        Assert.Equal("Pedestrian", ai.tag);
        Assert.False(ai.playerDetected);
        Assert.Same(ped.ParentNode.transform, ai.GetComponent<AICharacterControl>().target);
        Host.Run(4);
        Assert.True(ped.enabled);
    }

    [Fact]
    public void HealthBar_ScalesWithHealth_RemovedAtZero()
    {
        StartLevel(1);
        var ai = Npc(AT.HandToHand, 4, false);
        EnemyHealthBarScript bar = null;
        Host.Build(() =>
        {
            bar = Make.Obj("Bar", Make.Obj("HealthCanvas", ai.gameObject)).AddComponent<EnemyHealthBarScript>();
            bar.mainCam = Find("PlayerCamera");
        });
        Host.Step(0.05f);
        // 25 of 100 health leaves 75%, so the bar's x scale reads 0.75 to three places; the
        // 100-damage hit then removes the bar within 0.2 s.
        ai.GetHit(25);
        Host.Step(0.05f);
        Assert.Equal(0.75f, bar.transform.localScale.x, 3);
        ai.GetHit(100);
        Host.Run(0.2f);
        Assert.True(bar == null);
    }
}
