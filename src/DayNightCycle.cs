/*
 * Runs a looping day cycle in which CurrentCycleTime grows by frame time and wraps at
 * DayCycleLength. Start calls Initialize, which splits the cycle into phase start times and stores
 * the inspector light intensities as peak values. Each frame, Update moves the phase one step in
 * the fixed order Night, Dawn, Day, Dusk. It then derives the clock fields, fades and tints the
 * sun and moon lights, and rotates both around the Rotation pivot. Reset supplies the editor
 * defaults.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour 
{

	private void Initialize()
	{
		// With the default 120 s cycle, QuarterDay is 30 and HalfQuarterDay is 15.
		QuarterDay = DayCycleLength * 0.25f;
		HalfQuarterDay = (DayCycleLength * 0.125f);

		DawnTime = 0;
		// With 120 s the phases are Dawn 0–15, Day 15–60, Dusk 60–75 and Night 75 until the wrap
		// at 120.
		DayTime = DawnTime + HalfQuarterDay;
		DuskTime = DayTime + QuarterDay + HalfQuarterDay;
		NightTime = DuskTime + HalfQuarterDay;

		// With 120 s and 24 hours, one game hour lasts 5 s.
		TimePerHour = DayCycleLength / HoursPerDay;
		// Later code scales light.intensity, so the values set in the inspector are kept here as
		// the full-strength levels.
		SunLightIntensity = SunLight.intensity;
		MoonLightIntensity = MoonLight.intensity;
	}
	
	private void Reset()
	{
		DayCycleLength = 120.0f;
		HoursPerDay = 24.0f;
		DawnTimeOffSet = 3f;
		Dawn = new Color(247f / 255f, 180f / 255f, 24f / 255f);
		FullLight = new Color(1f, 1f, 1f);
		Dusk =  new Color(254f / 255f, 91f / 255f, 53f / 255f);
		FullDark =  new Color(200f / 255f, 200f / 255f, 1f);
	}
	
	private void Start()  
	{
		Initialize();
	}

	public float CurrentCycleTime;
	public float HoursPerDay;		
	public float DayCycleLength = 120;  
	public Transform Rotation;
	public DayPhase CurrentPhase;

	public float DawnTimeOffSet;	//actual time game starts
	public int WorldTimeHour;
	public int Minutes;
	private float TimePerHour;

	public Color Dawn = new Color(247f / 255f, 180f / 255f, 24f / 255f);
	public Color FullLight = new Color(1f, 1f, 1f);
	public Color Dusk =  new Color(254f / 255f, 91f / 255f, 53f / 255f);
	public Color FullDark =  new Color(200f / 255f, 200f / 255f, 1f);

	public Light SunLight, MoonLight;
	

	private float DawnTime, DayTime, DuskTime, NightTime, QuarterDay, HalfQuarterDay;
	public float SunLightIntensity,MoonLightIntensity;
	
	public enum DayPhase {Night, Dawn, Day, Dusk}
	
	private void Update()
	{
		// Each branch requires the preceding phase, so at most one transition happens per frame
		// and phases cannot be skipped.
		if(CurrentCycleTime > NightTime && CurrentPhase == DayPhase.Dusk)
		{
			SetNight();
		}
		else if(CurrentCycleTime > DuskTime && CurrentPhase == DayPhase.Day)
		{
			SetDusk();
		}
		else if(CurrentCycleTime > DayTime && CurrentPhase == DayPhase.Dawn)
		{
			SetDay();
		}
		else if(CurrentCycleTime > DawnTime && CurrentCycleTime < DayTime && CurrentPhase == DayPhase.Night)
		{
			SetDawn();
		}

		// Day and Night reassert full intensity every frame, which overrides any leftover fade
		// value.
		if(CurrentPhase == DayPhase.Day)
		{
			SunLight.intensity = SunLightIntensity;
		}
		else if(CurrentPhase == DayPhase.Night)
		{
			MoonLight.intensity = MoonLightIntensity;
		}

		UpdateWorldTime();
		UpdateDayLight();
		
		CurrentCycleTime += Time.deltaTime;					
		// For example, 119.99 + 0.02 wraps to about 0.01.
		CurrentCycleTime = CurrentCycleTime % DayCycleLength;	
	}

	public void SetDawn()
	{
		CurrentPhase = DayPhase.Dawn;
	}

	public void SetDay()
	{
		SunLight.intensity = SunLightIntensity;
		CurrentPhase = DayPhase.Day;
	}

	public void SetDusk()
	{
		CurrentPhase = DayPhase.Dusk;
	}
	
	public void SetNight()
	{
		MoonLight.intensity = MoonLightIntensity;
		CurrentPhase = DayPhase.Night;
	}

	private void UpdateDayLight()
	{
		if(CurrentPhase == DayPhase.Dawn)
		{
			// DawnPhase runs from 0 to 15, so at 7.5 s the sun is at half strength and the moon is
			// also at half.
			float DawnPhase = CurrentCycleTime - DawnTime;

			SunLight.intensity = SunLightIntensity * (DawnPhase/HalfQuarterDay);
			
			SunLight.color = Color.Lerp(Dawn, FullLight, DawnPhase/HalfQuarterDay);

			MoonLight.intensity = MoonLightIntensity * ((HalfQuarterDay - DawnPhase)/HalfQuarterDay);
		}
		else if(CurrentPhase == DayPhase.Dusk)
		{
			float DuskPhase = CurrentCycleTime - DuskTime;
			
			MoonLight.intensity = MoonLightIntensity * (DuskPhase/HalfQuarterDay);

			SunLight.intensity = SunLightIntensity * ((HalfQuarterDay - DuskPhase)/HalfQuarterDay);
		}

		else if(CurrentPhase == DayPhase.Day)
		{
			// Only the last HalfQuarterDay of Day (45–60 s by default) blends the sun colour
			// toward Dusk.
			if(CurrentCycleTime > DayTime + QuarterDay)
			{
				float DayPhase = CurrentCycleTime - DayTime - QuarterDay;
				SunLight.color = Color.Lerp(FullLight, Dusk, DayPhase / HalfQuarterDay);
			}
		}

		// Turns the light by 360/DayCycleLength degrees per second around the z axis, one full
		// turn per cycle, which is 3°/s at 120 s.
		SunLight.transform.RotateAround(Rotation.position, Vector3.forward, Time.deltaTime/DayCycleLength * 360);

		MoonLight.transform.RotateAround(Rotation.position, Vector3.forward, Time.deltaTime/DayCycleLength * 360);
	}
	
	private void UpdateWorldTime()
	{
		// At 10 s of 120: 10/120 × 24 = 2, ceil gives 2, plus offset 3 gives 5, then % 24 + 1
		// gives hour 6.
		WorldTimeHour = (int)((Mathf.Ceil((CurrentCycleTime/DayCycleLength) * HoursPerDay) + DawnTimeOffSet ) % HoursPerDay) + 1;
		// At 7.5 s: 7.5 × (60/5) = 90, and 90 % 60 gives 30 minutes.
		Minutes = (int)Mathf.Ceil((CurrentCycleTime * (60f/TimePerHour)) % 60f);
	}
}
