/*
 * Drives the hunger, thirst and temperature sliders and the player's health through a simulated
 * host. Each test starts a level and then sets sliders, moves the player or clicks buttons. It
 * then advances time and checks the values. The time windows sit just past each expected tick, so
 * the checks depend on the 0.05 s steps used throughout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : PlayedLevelTest
{
    /// <summary>
    /// Steps 0.05 s at a time until done holds or max seconds pass. done is checked before each
    /// step, so a condition that is already true costs no time. Running out of time returns quietly
    /// and leaves the later assertions to fail.
    /// </summary>
    static void RunUntil(Func<bool> done, float max = 40)
    {
        for (float t = 0; t < max && !done(); t += 0.05f) Host.Step(0.05f);
    }

    [Fact]
    public void Hunger_FallsOneEvery20s()
    {
        Level();
        Host.Run(20);
        Assert.Equal(99, UI.HungerSlider.value); Assert.Equal(99, UI.Inventory_HungerSlider.value);
    }

    [Theory]
    [InlineData(31, 0)]
    [InlineData(30, 1)]
    public void HungerAndThirst_FallEvery15sUnder30Percent(int start, int dropsIn16s)
    {
        Level(); UI.HungerSlider.value = UI.ThirstSlider.value = start;
        // Waiting for the first drop starts the 16 s window right after a tick. A start of 30
        // drops to 29 and then 28, while a start of 31 drops to 30 and must stay there.
        RunUntil(() => UI.HungerSlider.value < start);
        Host.Run(16);
        Assert.Equal(start - 1 - dropsIn16s, UI.HungerSlider.value);
        Assert.Equal(start - 1 - dropsIn16s, UI.ThirstSlider.value);
    }

    [Theory]
    [InlineData("Hunger", "Eat")]
    [InlineData("Thirst", "Drink")]
    public void AtMinimum_Damage1Every5s_EndsOnEatingOrDrinking(string meter, string button)
    {
        Level(); var slider = Get<Slider>(meter);
        // One food item and one water item give the Eat or Drink button something to use.
        slider.value = 1; GM.AddFood(1); GM.AddWater(1);
        RunUntil(() => Hp.currentHealth < 100);
        Host.Run(5.1f);
        Assert.Equal(98, Hp.currentHealth);
        Click("InventoryButton"); Click(button); Click("Close");
        // Eating or drinking lifts the meter from 1 to 26, and the damage must stop afterwards.
        Assert.Equal(26, slider.value);
        Host.Run(20);
        Assert.Equal(98, Hp.currentHealth); Assert.True(slider.value < 26);
    }

    [Fact]
    public void Thirst_DrinkingAtWaterRaisesMeterAndEndsDamage()
    {
        Level(); var thirst = Player.GetComponent<ThirstManager>();
        UI.ThirstSlider.value = 1;
        RunUntil(() => Hp.currentHealth < 100);
        // Drinking at water for one second lifts thirst from 1 into the 7 to 11 range.
        thirst.DrinkWater(true); Host.Run(1);
        float drunk = UI.ThirstSlider.value;
        Assert.InRange(drunk, 7, 11);
        thirst.DrinkWater(false); Host.Run(6);
        Assert.Equal(drunk, UI.ThirstSlider.value); Assert.Equal(99, Hp.currentHealth);
    }

    [Fact]
    public void LettingGoAfterDrinkingToFullDrainsAtTheNormalPace()
    {
        Level(); var thirst = Player.GetComponent<ThirstManager>();
        UI.ThirstSlider.value = 97;
        thirst.DrinkWater(true); RunUntil(() => UI.ThirstSlider.value == 100);
        Host.Run(0.5f);
        thirst.DrinkWater(false); Host.Run(20.2f);
        Assert.Equal(99, UI.ThirstSlider.value);
    }

    [Fact]
    public void FireWarmsToNormal_LeavingRestartsTheAltitudeCold()
    {
        Level(); Player.transform.position = new Vector3(0, 30, 0); Host.Run(1);
        var temp = UI.TemperatureSlider; temp.value = 60;
        var fire = (GameObject)UnityEngine.Object.Instantiate(Inv.BonFire, Player.transform.position, Quaternion.identity);
        Host.Run(5.1f);
        Assert.Equal(50, temp.value);
        fire.transform.position = new Vector3(0, 0, 50); Host.Run(16.6f);
        Assert.Equal(51, temp.value);
    }

    [Theory]
    [InlineData(20, 16)]
    [InlineData(40, 14)]
    [InlineData(60, 12)]
    [InlineData(80, 8)]
    public void AltitudeBands_SetTheColdStep(float y, float seconds)
    {
        Level(); Player.transform.position = new Vector3(0, y, 0);
        // The first cold step is expected 0.5 s plus the band's seconds after start, give or take
        // 0.2 s. At y = 60 the meter is still 50 at 12.3 s and reads 51 at 12.7 s.
        Host.Run(0.5f + seconds - 0.2f);
        Assert.Equal(50, UI.TemperatureSlider.value);
        Host.Run(0.4f);
        Assert.Equal(51, UI.TemperatureSlider.value);
    }

    [Fact]
    public void TwoBandsWithinHalfASecond_OneColdLoop()
    {
        Level(); Player.transform.position = new Vector3(0, 20, 0); Host.Run(0.1f);
        // By 14.8 s only the 40 band's step, due at 14.5 s, can have landed.
        Player.transform.position = new Vector3(0, 40, 0); Host.Run(14.7f);
        Assert.Equal(51, UI.TemperatureSlider.value);
    }

    [Fact]
    public void ColdDamageAtMaximum_EndsWhenWarmingLowDown()
    {
        Level(); UI.TemperatureSlider.value = 100; Player.transform.position = new Vector3(0, 90, 0);
        Host.Run(12.7f);
        Assert.Equal(99, Hp.currentHealth);
        Player.transform.position = Vector3.zero; Host.Run(10);
        Assert.Equal(99, Hp.currentHealth); Assert.InRange(UI.TemperatureSlider.value, 94, 98);
    }

    [Fact]
    public void ShelterRest_FadesAndHidesControlsFor4s()
    {
        Level(); var rest = Make.Obj("ShelterRest").AddComponent<ShelterRest>(); rest.FadePanel = UI.FadePanel;
        Host.Step(0.05f);
        var fade = UI.FadePanel.GetComponent<EasyTween>(); bool open = fade.IsObjectOpened();
        rest.UseShelter();
        // The controls hide and the fade flips at once, and both return between 3.9 s and 4.2 s
        // later.
        Assert.False(UI.controls.activeSelf); Assert.NotEqual(open, fade.IsObjectOpened());
        Host.Run(3.9f);
        Assert.False(UI.controls.activeSelf);
        Host.Run(0.3f);
        Assert.True(UI.controls.activeSelf); Assert.Equal(open, fade.IsObjectOpened());
    }

    [Fact]
    public void OpenWorldMeters_StillWhileOff_RunOnceOn()
    {
        Level(1, () => Get<PlayerScript>("Player").EnableOpenWorldSliders(false));
        var ps = Player.GetComponent<PlayerScript>(); Player.transform.position = new Vector3(0, 90, 0);
        Host.Run(25);
        Assert.Equal(100, UI.HungerSlider.value); Assert.Equal(100, UI.ThirstSlider.value); Assert.Equal(50, UI.TemperatureSlider.value);
        ps.EnableOpenWorldSliders(true); Host.Run(21);
        Assert.Equal(99, UI.HungerSlider.value); Assert.Equal(99, UI.ThirstSlider.value); Assert.True(UI.TemperatureSlider.value > 50);
    }
}
