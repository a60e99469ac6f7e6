/*
 * Exercises world scripts on a simulated Unity host. Each test builds objects with the Make
 * helpers, wires component fields by hand, steps time, and checks lights, particles, audio,
 * positions and saved preferences. Box, Sky, Weather, Quake and Pool assemble reusable fixtures,
 * while InOut, Flashes and PressK turn a run of steps into comparable values. Trigger and
 * Start-time effects only show after a Host.Step, so every move or new component is followed by a
 * step before anything is asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Invector.CharacterController;
using Xunit;
using Phase = DayNightCycle.DayPhase;
using WT = WeatherManager.WeatherType;

/// <summary>Day and night, weather, earthquake, street light, raft, cars, track pool, screenshots and small world scripts.</summary>
public class WorldTests : EngineTest
{
    /// <summary>
    /// Makes a named, tagged object at pos with a cube box collider of the given edge length,
    /// either a trigger or a solid one. Trigger tests pair one trigger Box with a solid Box that is
    /// moved through it.
    /// </summary>
    static GameObject Box(string name, Vector3 pos, float size, bool trigger, string tag = "Untagged")
    {
        var go = Make.Obj(name);
        go.tag = tag;
        go.transform.position = pos;
        Make.Collider<BoxCollider>(go, Vector3.one * size, trigger);
        return go;
    }

    // Moves an object out, in (near the origin) and out again, stepping after each move.
    static bool[] InOut(GameObject mover, Func<bool> seen) =>
        new[] { 20f, 1, -20 }.Select(x => { mover.transform.position = new Vector3(x, 0, 0); Host.Step(0.05f); return seen(); }).ToArray();

    // The cycle with the editor's defaults (Reset); the sun above the pivot, the moon at half strength.
    static DayNightCycle Sky(GameObject go)
    {
        var d = go.AddComponent<DayNightCycle>();
        d.HoursPerDay = 24; d.DawnTimeOffSet = 3;
        d.Rotation = Make.Obj("Pivot", go).transform;
        d.SunLight = Make.Obj("Sun", go).AddComponent<Light>();
        d.SunLight.transform.position = new Vector3(0, 10, 0);
        d.MoonLight = Make.Obj("Moon", go).AddComponent<Light>();
        d.MoonLight.intensity = 0.5f;
        return d;
    }

    [Fact]
    public void DayNightCycle_DawnBrightensClockRunsLightsOrbit()
    {
        var d = Sky(Make.Obj("World"));
        Host.Run(10);
        Assert.Equal(Phase.Dawn, d.CurrentPhase);
        // Dawn lasts 15 s of a 120 s cycle. After 9.95 s of it, the sun is at 9.95/15 of full
        // strength and the half-strength moon at 0.5·5.05/15.
        Assert.Equal(9.95f / 15, d.SunLight.intensity, 2);
        Assert.Equal(0.5f * 5.05f / 15, d.MoonLight.intensity, 2);
        Assert.Equal(6, d.WorldTimeHour);
        // 360 degrees over 120 s is 3 degrees a second, so 10 s turns the pivot 30 degrees. The
        // sun, 10 above the pivot, lands at x = -10·sin 30 = -5.
        Assert.Equal(-5f, d.SunLight.transform.position.x, 1); // 30 degrees round the pivot
    }

    [Fact]
    public void DayNightCycle_PhasesFollowInOrderAtTheirTimes()
    {
        var d = Sky(Make.Obj("World"));
        var seen = new List<(Phase, double)>();
        // Records each phase change with its rounded time over just over one full cycle. The phase
        // becomes Dawn within the first steps, so that entry shows at time 0.
        while (Time.time < 121)
        {
            var before = d.CurrentPhase;
            Host.Step(0.05f);
            if (d.CurrentPhase != before) seen.Add((d.CurrentPhase, Math.Round(Time.time)));
            if (d.CurrentPhase == Phase.Dusk && before == Phase.Day) Assert.Equal(d.Dusk.g, d.SunLight.color.g, 1); // tinted
        }
        // The phase lengths follow from these times: dawn 15 s, day 45 s, dusk 15 s, night 45 s,
        // then dawn again at 120 s.
        Assert.Equal(new[] { (Phase.Dawn, 0.0), (Phase.Day, 15.0), (Phase.Dusk, 60.0), (Phase.Night, 75.0), (Phase.Dawn, 120.0) }, seen);
    }

    static WeatherManager Weather(out ThunderEffect th)
    {
        var go = Make.Obj("Weather");
        Sky(go);
        var w = go.AddComponent<WeatherManager>();
        // A 1000 s random change time keeps the random loop from switching the weather during a
        // test; the random-loop test lowers it.
        w.RandomWeatherChangeTime = 1000;
        // Each effect gets a particle system, a muted audio source and a disabled TweenVolume. The
        // tests can then see a started effect by it playing and its volume reaching 1.
        GameObject Fx(string n) { var o = Make.Obj(n, go); o.AddComponent<ParticleSystem>(); Make.Audio(o).volume = 0; o.AddComponent<TweenVolume>().enabled = false; return o; }
        w.RainLight = Fx("RainLight"); w.RainMedium = Fx("RainMedium"); w.RainHeavy = Fx("RainHeavy");
        w.Wind = Fx("Wind"); w.SnowMedium = Fx("SnowMedium"); w.SnowHeavy = Fx("SnowHeavy");
        w.ThunderEffect = Make.Obj("Thunder", go);
        Make.Audio(w.ThunderEffect);
        th = w.ThunderEffect.AddComponent<ThunderEffect>();
        th.ThunderSounds = new[] { Make.Clip("Thunder1"), Make.Clip("Thunder2") };
        th.DLightning = Make.Obj("Lightning", w.ThunderEffect).AddComponent<Light>();
        th.DLightning.enabled = false;
        return w;
    }

    static string Playing(WeatherManager w) =>
        string.Join(",", w.GetComponentsInChildren<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name));

    // Runs and counts the lightning flashes seen.
    static int Flashes(ThunderEffect th, float seconds)
    {
        int n = 0;
        // Counts off-to-on changes of the lightning light across 0.05 s steps. A flash that starts
        // and ends within one step is not counted.
        for (float t = 0; t < seconds; t += 0.05f) { bool was = th.DLightning.enabled; Host.Step(0.05f); if (!was && th.DLightning.enabled) n++; }
        return n;
    }

    [Fact]
    public void Weather_WindyThunderstorm_WindBlowsLightningFlashesSkyDarkens()
    {
        var w = Weather(out var th);
        w.ManuallyChangeWeather(true, 12);
        // Code 12 gives no flash for the first 14.9 s and at least one in the next 15 s.
        Assert.Equal(0, Flashes(th, 14.9f));
        Assert.True(Flashes(th, 15) > 0);
        Assert.Equal(WT.WindyAndThunderstorm, w.CurrentWeatherType);
        // Only the wind effect plays, at full volume, and the thunder source plays one of the two
        // clips.
        Assert.Equal("Wind", Playing(w));
        Assert.Equal(1f, w.Wind.GetComponent<AudioSource>().volume);
        var sound = th.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && th.ThunderSounds.Contains(sound.clip));
        Assert.Equal(0.2f, w.DNC.SunLight.intensity, 2);
    }

    [Theory]
    [InlineData(13, WT.Overcast, "", false, -1)] // sky unchecked: from a clear start it does not fade (speed 0)
    [InlineData(2, WT.RainLight, "RainLight", false, 0.2f)]
    [InlineData(4, WT.RainMedium, "RainMedium", false, 0.2f)]
    [InlineData(6, WT.RainHeavy, "RainHeavy", false, 0.2f)]
    [InlineData(8, WT.Windy, "Wind", false, 1f)]
    [InlineData(10, WT.ThunderStorm, "", true, 0.2f)]
    [InlineData(14, WT.RainHeavyAndThunderstorm, "RainHeavy", true, 0.2f)]
    [InlineData(21, WT.SnowMedium, "SnowMedium", false, 0.2f)]
    [InlineData(22, WT.SnowHeavy, "SnowHeavy", false, 0.2f)]
    public void Weather_EachCodeBringsItsEffects(int code, WT type, string playing, bool thunder, float sun)
    {
        var w = Weather(out var th);
        w.ManuallyChangeWeather(true, code);
        Host.Run(40);
        Assert.Equal(type, w.CurrentWeatherType);
        Assert.Equal(playing, Playing(w));
        // An empty playing name skips the volume check, and a sun value of -1 skips the intensity
        // check.
        if (playing != "") Assert.Equal(1f, Find(playing).GetComponent<AudioSource>().volume);
        Assert.Equal(thunder, th.Lightning);
        if (sun > 0) Assert.Equal(sun, w.DNC.SunLightIntensity, 2);
    }

    [Fact]
    public void Weather_NextWeatherStopsThePreviousAndOvercastClearsTheSky()
    {
        var w = Weather(out var th);
        w.ManuallyChangeWeather(true, 12);
        Host.Run(30);
        // Switching from the storm to code 1 must stop the wind, its sound and the lightning, and
        // let the sun fade back.
        w.ManuallyChangeWeather(true, 1);
        Host.Run(26);
        Assert.True(w.DNC.SunLightIntensity > 0.9f); // faded back from the storm's full overcast
        Assert.Equal("", Playing(w));
        Assert.Equal(0f, w.Wind.GetComponent<AudioSource>().volume);
        Assert.Equal(0, Flashes(th, 10));
        Assert.False(th.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Weather_RandomLoopReschedulesUntilAManualChoiceStopsIt()
    {
        var w = Weather(out _);
        w.RandomWeatherChangeTime = 5;
        // Once the 5 s timer fires, the test expects the next interval to be reset to between 60
        // and 70 s.
        Host.Run(5.2f);
        Assert.InRange(w.RandomWeatherChangeTime, 60f, 70f);
        // A manual choice holds code 21 for 90 s. Passing false hands control back to the random
        // loop, and 71 s, just past the longest interval, must bring a random code from 0 to 14.
        w.ManuallyChangeWeather(true, 21);
        Host.Run(90);
        Assert.Equal(21, w.CurrentlySelectedWeatherType);
        w.ManuallyChangeWeather(false, 0);
        Host.Run(71);
        Assert.InRange(w.CurrentlySelectedWeatherType, 0, 14);
    }

    static Earthquake Quake(out vTopDownController motor, out CameraShake shake)
    {
        // Level 1 supplies the player and its camera. The shake component starts disabled so the
        // tests can see the quake turn it on.
        StartLevel(1);
        shake = Find("PlayerCamera").AddComponent<CameraShake>();
        shake.enabled = false;
        var go = Make.Obj("Earthquake", null, false);
        Make.Audio(go).clip = AudioClip.Create("Rumble", 10);
        var q = go.AddComponent<Earthquake>();
        q.Camera = shake.gameObject; q.Player = Find("Player");
        q.Isle1 = Make.Obj("Isle1"); q.Isle2 = Make.Obj("Isle2");
        q.Isle1Top = Make.Obj("Top", q.Isle1); q.Isle2Top = Make.Obj("Top", q.Isle2);
        q.Isle1Top.AddComponent<MeshCollider>(); q.Isle2Top.AddComponent<MeshCollider>();
        motor = q.Player.GetComponent<vTopDownController>();
        // Movement is locked beforehand. The tests check that it stays locked while shaking and is
        // released only when an ordinary quake ends.
        motor.LockMovement = true;
        return q;
    }

    [Fact]
    public void Earthquake_ShakesAndVibratesEightSecondsThenUnlocksThePlayer()
    {
        var q = Quake(out var motor, out var shake);
        var rest = shake.transform.localPosition;
        int buzz = Handheld.Vibrations;
        q.gameObject.SetActive(true);
        Host.Run(1);
        Assert.True(shake.enabled && shake.transform.localPosition != rest);
        Assert.True(q.GetComponent<AudioSource>().isPlaying && Handheld.Vibrations > buzz && motor.LockMovement);
        // By 8.5 s the quake has switched itself and the shake off and unlocked movement. A
        // further second adds no vibrations.
        Host.Run(7.5f);
        Assert.False(q.gameObject.activeSelf || shake.enabled || motor.LockMovement);
        buzz = Handheld.Vibrations;
        Host.Run(1);
        Assert.Equal(buzz, Handheld.Vibrations);
        Assert.Null(q.Isle1.GetComponent<Rigidbody>()); // not toppled
    }

    [Fact]
    public void Earthquake_KeepQuaking_TopplesTheIslesAndNeverStops()
    {
        var q = Quake(out var motor, out var shake);
        q.gameObject.SetActive(true);
        // Keep quaking makes the quake drop both isles below -100 with their top colliders off,
        // and the quake never ends.
        q.SetKeepQuakingTrue();
        Host.Run(12);
        Assert.False(q.Isle1Top.GetComponent<MeshCollider>().enabled || q.Isle2Top.GetComponent<MeshCollider>().enabled);
        Assert.True(q.Isle1.transform.position.y < -100 && q.Isle2.transform.position.y < -100);
        Assert.True(q.gameObject.activeSelf && shake.enabled && q.Vibrate && motor.LockMovement);
    }

    [Fact]
    public void StreetLight_LitWhileThePlayerIsInside()
    {
        var lamp = Box("Lamp", Vector3.zero, 4, true);
        var light = lamp.AddComponent<Light>();
        light.enabled = false;
        lamp.AddComponent<streetLight>();
        // The untagged cow stays inside the whole time, so only the Player-tagged box can switch
        // the light.
        Box("Cow", Vector3.zero, 1, false);
        Assert.Equal(new[] { false, true, false }, InOut(Box("Player", Vector3.zero, 1, false, "Player"), () => light.enabled));
    }

    [Fact]
    public void Raft_StickDrivesItSplashingToTheTargetAndCompletesTheLevel()
    {
        StartLevel(1);
        // The raft has no gravity and a mass of 100, and sits 15 units short of the shore target.
        var raft = Box("Raft", new Vector3(50, 2, 0), 1, false);
        var body = raft.AddComponent<Rigidbody>();
        body.useGravity = false; body.mass = 100;
        Make.Audio(raft);
        var rc = raft.AddComponent<RaftController>();
        rc.player = Find("Player");
        rc.leftStick = Get<TouchController>("ControlFreak");
        rc.splashAudio = new[] { Make.Clip("Splash") };
        var target = Box("Shore", new Vector3(50, 2, 15), 2, true, "LevelCompleteTarget");
        // Pushing the first stick fully forward must, within 6 s, run the player animator at speed
        // 1 and play splashes. It must also switch the target off, show the completion panel and
        // save 2 levels unlocked.
        rc.leftStick.sticks[0].position = new Vector2(0, 1);
        Host.Run(6);
        Assert.Equal(1f, Get<Animator>("Player").GetFloat("Speed"));
        Assert.Contains(raft.GetComponent<AudioSource>().OneShots, c => c.name == "Splash");
        Assert.InRange(raft.GetComponent<AudioSource>().OneShots.Count, 5, 7); // one 1 s splash at a time
        Assert.False(target.activeSelf);
        Assert.True(Find("LevelCompletePanel").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void CarTriggers_DoorButtonWhileTheCarIsInside_FirstVanRemoved()
    {
        var button = Make.Obj("EnterCarDoor_UI", null, false);
        // The door button starts hidden and shows only while the PlayerCar box is inside the stop.
        Box("CarStop", Vector3.zero, 4, true).AddComponent<CarStop>().carDoorButton = button;
        Assert.Equal(new[] { false, true, false }, InOut(Box("Car", Vector3.zero, 1, false, "PlayerCar"), () => button.activeSelf));
        var road = new Vector3(0, 0, 50);
        Box("Road", road, 4, true).AddComponent<DestroyObjectCollision>();
        var bus = Box("Bus", road, 1, false);
        var van = Box("Van", road, 1, false);
        // One step after the bus and van enter the road trigger the van is destroyed, which
        // Unity's bool test reports as false. A second van and the bus then survive half a second.
        Host.Step(0.05f);
        Assert.False(van);
        var second = Box("Van", road, 1, false);
        Host.Run(0.5f);
        Assert.True(bus && second);
    }

    /// <summary>
    /// Builds a prefab of a track piece moving at speed -50 and a pool holding that many copies,
    /// with its start at z = 200. One step lets the pool create its objects.
    /// </summary>
    static PoolingManager Pool(int pieces)
    {
        var track = Make.Obj("Track");
        track.AddComponent<PooledTrack>().trackSpeed = -50;
        Host.Prefab(track);
        var pm = Make.Obj("Pool").AddComponent<PoolingManager>();
        pm.objectsToPool = Enumerable.Repeat(track, pieces).ToArray();
        pm.amountToPool = pieces;
        pm.poolStartPos = Make.Obj("PoolStart");
        pm.poolStartPos.transform.position = new Vector3(0, 0, 200);
        Host.Step(0.05f);
        return pm;
    }

    [Fact]
    public void TrackPool_SixPiecesLaidOutMoveAndComeBackAtTheStart()
    {
        var pm = Pool(7);
        Assert.True(pm.pooledObjects.All(t => !t.activeSelf && t.transform.parent == pm.transform));
        pm.InitialTracks();
        var active = pm.pooledObjects.Where(t => t.activeSelf).ToList();
        Assert.Equal(6, active.Count);
        // After 2.1 s each of the six laid-out pieces is past z = 150 and keeps its x lane, 50 to
        // 300 in steps of 50. The seventh piece stays idle.
        Host.Run(2.1f);
        Assert.All(active, t => Assert.True(t.activeSelf && t.transform.position.z > 150));
        Assert.Equal(new[] { 50f, 100, 150, 200, 250, 300 }, active.Select(t => t.transform.position.x)); // lanes kept
        Assert.False(pm.pooledObjects[6].activeSelf);
    }

    [Fact]
    public void TrackPool_WithFewerThanSixPiecesUsesThemAllAndSpawnsNoMore()
    {
        var pm = Pool(3);
        pm.InitialTracks();
        // With only three pieces, all of them are laid out, and Shoot finds none free to put at x
        // = 10.
        pm.Shoot(0, 10);
        Assert.True(pm.pooledObjects.All(t => t.activeSelf && t.transform.position.x != 10));
    }

    /// <summary>
    /// Runs body with a fresh temporary working directory. It then restores the old directory and
    /// deletes the new one, even when an assertion throws.
    /// </summary>
    static void InTempDir(Action<string> body)
    {
        var old = Directory.GetCurrentDirectory();
        var dir = Directory.CreateTempSubdirectory("world-tests").FullName;
        Directory.SetCurrentDirectory(dir);
        try { body(dir); }
        finally { Directory.SetCurrentDirectory(old); Directory.Delete(dir, true); }
    }

    static string[] PressK(int times, string dir)
    {
        Make.Obj("ScreenshotTaker").AddComponent<CaptureScreen>();
        // Each press is followed by a step so the component sees the key; the file names come back
        // sorted.
        for (int i = 0; i < times; i++) { Host.PressKey(KeyCode.K); Host.Step(0.05f); }
        return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
    }

    [Fact]
    public void CaptureScreen_KSavesANumberedScreenshot() => InTempDir(dir =>
    {
        Assert.Equal(new[] { "Screenshot1.png" }, PressK(1, dir));
        Assert.Equal(2, PlayerPrefs.GetInt("Screenshot"));
    });

    [Fact]
    public void CaptureScreen_NumberIsKeptAcrossRuns() => InTempDir(dir =>
    {
        // Two presses save numbers 1 and 2. After the host reset, one press must produce number 3.
        PressK(2, dir);
        Host.Reset();
        PlayerPrefs.Folder = PlayerPrefs.Folder; // a new run reads the saved preferences again
        Assert.Equal(new[] { "Screenshot1.png", "Screenshot2.png", "Screenshot3.png" }, PressK(1, dir));
    });

    [Fact]
    public void DestroyGameObjectAndArrow_RemoveThemselvesInTime()
    {
        var blood = Make.Obj("Blood");
        blood.AddComponent<DestroyGameObject>().WaitTime = 2;
        var arrow = Make.Obj("Arrow");
        arrow.AddComponent<Arrows>();
        // The blood object goes between 1.9 s and 2.1 s, matching its WaitTime of 2. The arrow
        // lasts past 2.1 s and is gone by 10.1 s.
        Host.Run(1.9f);
        Assert.True(blood && arrow);
        Host.Run(0.2f);
        Assert.True(!blood && arrow);
        Host.Run(8);
        Assert.False(arrow);
    }

    [Fact]
    public void DisableAllMeshes_HidesEveryRendererButKeepsTheObjects()
    {
        var car = Make.Obj("Car");
        var body = car.AddComponent<MeshRenderer>();
        var wheel = Make.Obj("Wheel", car).AddComponent<MeshRenderer>();
        car.AddComponent<DisableAllMeshes>();
        // One step must disable the renderer on the object and on its child, but leave the child
        // active.
        Host.Step(0.05f);
        Assert.True(!body.enabled && !wheel.enabled && wheel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LookAtCameraAndSmoothFollow_FaceAndChaseTheirTargets()
    {
        var eye = Make.Obj("Eye");
        eye.transform.position = new Vector3(10, 0, 0);
        var bar = Make.Obj("HealthBar");
        bar.AddComponent<LookAtCamera>().Camera_Obj = eye;
        var cam = Make.Obj("ChaseCam").transform;
        cam.position = new Vector3(0, 5, -10);
        cam.gameObject.AddComponent<SmoothFollow>().target = eye.transform;
        // The eye moves after both components are set up. The single step must turn the bar at the
        // origin to face +z. It must also place the chase camera 10 behind and 5 above the eye, at
        // (0, 5, 10), looking at it.
        eye.transform.position = new Vector3(0, 0, 20);
        Host.Step(0.05f);
        Assert.True(bar.transform.forward == new Vector3(0, 0, 1));
        Assert.True(cam.position == new Vector3(0, 5, 10) && cam.forward == (eye.transform.position - cam.position).normalized);
    }

    [Fact]
    public void RotateAxis_SetsACousinsAngleAndSparesTheLevel()
    {
        var zone = Box("Zone", Vector3.zero, 4, true).AddComponent<Rotate_Axis>();
        // After one step, the Cousin_1 box inside the zone must be turned to 90 degrees,
        // kinematic, and have levelFailIfKilled cleared.
        zone.y = 90; zone.changeRotation = true; zone.isNPCAlone = true;
        var cousin = Box("Cousin_1", new Vector3(1, 0, 0), 1, false);
        cousin.AddComponent<Rigidbody>().useGravity = false;
        cousin.AddComponent<AnimalScript>().levelFailIfKilled = true;
        Host.Step(0.05f);
        Assert.Equal(90f, cousin.transform.localEulerAngles.y, 2);
        Assert.True(cousin.GetComponent<Rigidbody>().isKinematic);
        Assert.False(cousin.GetComponent<AnimalScript>().levelFailIfKilled);
    }

    [Fact]
    public void PlayUIAnim_ShowsThenHidesTheItem()
    {
        var item = Make.Panel("Item", null);
        var anim = item.AddComponent<PlayUIAnim>();
        // The first call shows the item at once; the second hides it within 1.1 s.
        anim.PlayAnim();
        Assert.True(item.activeSelf);
        anim.PlayAnim();
        Host.Run(1.1f);
        Assert.False(item.activeSelf);
    }

    [Fact]
    public void Noise_GivesAChangingValueFromMinusOneToOne()
    {
        var noise = new Noise(2f);
        // Twenty samples over one second must stay within -1 to 1 and give more than ten distinct
        // values.
        var values = Enumerable.Range(0, 20).Select(i => { Host.Step(0.05f); return noise.Update(); }).ToList();
        Assert.True(values.All(v => v >= -1 && v <= 1) && values.Distinct().Count() > 10);
    }
}
