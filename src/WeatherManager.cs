/*
 * Drives random weather by switching particle systems, volume tweens, a thunder object and a
 * sky-darkening ramp on the DayNightCycle. Start caches each effect's components and starts a
 * self-restarting timer that picks a weather code every 60 to 70 seconds. ChangeWeatherType stops
 * the previous code's effects at once and applies the new code 15 seconds later. Update moves
 * tParam_Alt between 0 and 1 to lerp sun and moon intensity. On reaching either end it hands over
 * to RandomOverCastEffect, which either keeps darkening and brightening at random or holds the sky
 * dark.
 */
using UnityEngine;
using System.Collections;

public class WeatherManager : MonoBehaviour {

	/// <summary>
	/// The numbers beside the members are their enum values. CurrentlySelectedWeatherType uses its
	/// own codes: for example, code 2 gives RainLight, whose value is 1.
	/// </summary>
	public enum WeatherType {
		Overcast,			//0
		RainLight,			//1
		RainMedium, 		//2
		RainHeavy,			//3
		Windy,				//4
		ThunderStorm, 		//5
		RainHeavyAndThunderstorm,	//6
		WindyAndThunderstorm,		//7
		SnowMedium,		//8
		SnowHeavy,		//9
	}

	public DayNightCycle DNC;
	public GameObject ThunderEffect;
	public GameObject RainLight, RainMedium, RainHeavy, Wind;
	public GameObject SnowMedium, SnowHeavy;

	ParticleSystem PS_RainLight, PS_RainMedium, PS_RainHeavy, PS_Wind;
	ParticleSystem PS_SnowMedium, PS_SnowHeavy;

	TweenVolume TV_RainLight, TV_RainMedium, TV_RainHeavy, TV_Wind;
	TweenVolume TV_SnowMedium, TV_SnowHeavy;

	public WeatherType CurrentWeatherType;

	// Changing Weather Conditions

	public int CurrentlySelectedWeatherType;
	/// <summary>
	/// The first wait comes from the Inspector value, and after each change it is replaced by a
	/// random 60 to 70 seconds.
	/// </summary>
	public float RandomWeatherChangeTime;

	[TextArea(3,14)]
	public string Instructions;

	void Start () {
		// Overwrites any Inspector assignment with the DayNightCycle on this same object.
		DNC = GetComponent<DayNightCycle> ();

		// Rain & Wind
		PS_RainLight = RainLight.GetComponent <ParticleSystem> ();
		PS_RainMedium = RainMedium.GetComponent <ParticleSystem> ();
		PS_RainHeavy = RainHeavy.GetComponent <ParticleSystem> ();
		PS_Wind = Wind.GetComponent <ParticleSystem> ();

		// Snow
		PS_SnowMedium = SnowMedium.GetComponent <ParticleSystem> ();
		PS_SnowHeavy = SnowHeavy.GetComponent <ParticleSystem> ();

		// Rain & Wind
		TV_RainLight = RainLight.GetComponent <TweenVolume> ();
		TV_RainMedium = RainMedium.GetComponent <TweenVolume> ();
		TV_RainHeavy = RainHeavy.GetComponent <TweenVolume> ();
		TV_Wind = Wind.GetComponent <TweenVolume> ();

		// Snow
		TV_SnowMedium = SnowMedium.GetComponent <TweenVolume> ();
		TV_SnowHeavy = SnowHeavy.GetComponent <TweenVolume> ();

		RandomizeWeatherConditions (true);

	}

	/// <summary>
	/// tParam_Alt is the blend from 0 (clear) to 1 (dark), and isOverCast_Alt records which end was
	/// last reached. StartOverCast ramps the blend up and ReverseOverCast ramps it down.
	/// </summary>
	float tParam_Alt;
	float OverCastSpeed_Alt;
	bool StartOverCast, ReverseOverCast;
	bool isOverCast_Alt;

	void Update () {

		// Set when a ramp finishes and consumed once here, so RandomOverCastEffect decides the
		// next move.
		if (ChangeOverCastEffect) {
			ChangeOverCastEffect = false;
			RandomOverCastEffect (isOverCastRandom);
		}

		// Each ramp moves only while isOverCast_Alt is on its starting side. With both flags set,
		// the sky darkens to 1 and the reverse branch then brightens it back in the same frame. At
		// speed 0.1 one ramp takes 10 seconds.
		if (StartOverCast) {
			if (tParam_Alt < 1.0f && !isOverCast_Alt) {
				tParam_Alt += Time.deltaTime * OverCastSpeed_Alt;
				OverCastEffect_Alt ();
			} else if (tParam_Alt >= 1.0f && !isOverCast_Alt) {
				isOverCast_Alt = true;
				StartOverCast = false;
				ChangeOverCastEffect = true;
			}
		}
		if (ReverseOverCast) {
			if (tParam_Alt > 0.0f && isOverCast_Alt) {
				tParam_Alt -= Time.deltaTime * OverCastSpeed_Alt;
				OverCastEffect_Alt ();
			} else if (tParam_Alt <= 0.0f && isOverCast_Alt) {
				isOverCast_Alt = false;
				ReverseOverCast = false;
				ChangeOverCastEffect = true;
			}
		}

	}
	/// <summary>
	/// Example at tParam_Alt 0.5: sun intensity is 0.6 and moon intensity is 0.3.
	/// </summary>
	void OverCastEffect_Alt () {
		DNC.SunLightIntensity = Mathf.Lerp (1, 0.2f, tParam_Alt);
		DNC.MoonLightIntensity = Mathf.Lerp (0.5f, 0.1f, tParam_Alt);
	}



	float OverCastRandomTimer;
	bool ChangeOverCastEffect;
	bool isOverCastRandom;
	/// <summary>
	/// Random mode picks a speed between 0.009 and 0.1 per second, about 111 to 10 seconds per
	/// ramp, then waits on the timer. Fixed mode cancels that timer and darkens at 0.1, ramping up
	/// only if the sky is not already dark.
	/// </summary>
	void RandomOverCastEffect (bool RandomOverCasting) {
		if (RandomOverCasting) {
			OverCastSpeed_Alt = Random.Range (0.009f, 0.1f);
			StartCoroutine ("RandomOverCastEffect_Timer");
		} else {
			StopCoroutine ("RandomOverCastEffect_Timer");
			OverCastSpeed_Alt = 0.1f;
			if (!isOverCast_Alt) {
				StartOverCast = true;
			}
		}
	}
	/// <summary>
	/// The first wait uses OverCastRandomTimer's default of 0. Later waits use a whole number from
	/// 5 to 24 seconds because integer Random.Range excludes its maximum. The coroutine then ramps
	/// away from the end last reached.
	/// </summary>
	IEnumerator RandomOverCastEffect_Timer () {
		yield return new WaitForSeconds (OverCastRandomTimer);
		OverCastRandomTimer = Random.Range (5, 25);
		if (isOverCast_Alt) {
			ReverseOverCast = true;
		} else {
			StartOverCast = true;
		}
	}


	void RandomizeWeatherConditions (bool Randomize) {
		if (Randomize) {
			StartCoroutine ("RandomizeWeatherConditions_Timer");
		} else {
			StopCoroutine ("RandomizeWeatherConditions_Timer");
		}
	}

	/// <summary>
	/// Restarts itself by name, so StopCoroutine with that name ends the loop. Integer
	/// Random.Range(0, 15) yields codes 0 to 14.
	/// </summary>
	IEnumerator RandomizeWeatherConditions_Timer () {
		yield return new WaitForSeconds (RandomWeatherChangeTime);

		ChangeWeatherType (Random.Range (0, 15));

		RandomWeatherChangeTime = Random.Range (60.0f, 70.0f);

		StartCoroutine ("RandomizeWeatherConditions_Timer");
	}

	/// <summary>
	/// Manual mode stops the random loop and applies WeatherTypeValue after the same 15 second
	/// delay. The random loop never yields snow codes 21 or 22, so snow comes only from here. With
	/// Manual false the value is ignored.
	/// </summary>
	public void ManuallyChangeWeather (bool Manual, int WeatherTypeValue) {
		if (Manual) {
			RandomizeWeatherConditions (false);
			ChangeWeatherType (WeatherTypeValue);
		} else {
			RandomizeWeatherConditions (true);
		}
	}



	/// <summary>
	/// The stored code is used to stop the old effects before it is replaced, so they fade during
	/// the 15 second wait.
	/// </summary>
	void ChangeWeatherType (int Value) {

		StopPreviousWeatherType (CurrentlySelectedWeatherType);
		CurrentlySelectedWeatherType = Value;

		StartCoroutine ("ChangeWeatherType_WaitTimer");
	
	}

	IEnumerator ChangeWeatherType_WaitTimer () {
		yield return new WaitForSeconds (15);

		// Code 0 and the odd codes select Overcast, which is 8 of the 15 random picks.
		if (CurrentlySelectedWeatherType == 0 || CurrentlySelectedWeatherType == 1 ||
			CurrentlySelectedWeatherType == 3 || CurrentlySelectedWeatherType == 5 ||
			CurrentlySelectedWeatherType == 7 || CurrentlySelectedWeatherType == 9 ||
			CurrentlySelectedWeatherType == 11 || CurrentlySelectedWeatherType == 13 ||
			CurrentlySelectedWeatherType == 15
		) {
			//________________________________________________________ Overcast

			CurrentWeatherType = WeatherType.Overcast;

			// The next finished ramp continues in random mode. Both flags give a
			// darken-then-brighten cycle from a clear sky.
			isOverCastRandom = true;
			StartOverCast = true;
			ReverseOverCast = true;

		} else if (CurrentlySelectedWeatherType == 2) {
			//________________________________________________________ Light Rain
			CurrentWeatherType = WeatherType.RainLight;

			// Fixed mode darkens the sky and, once dark, keeps it dark while this weather lasts.
			RandomOverCastEffect (false);
			// Rain On-Off
			RainLight_Effect (true);

		} else if (CurrentlySelectedWeatherType == 4) {
			//________________________________________________________ Medium Rain
			CurrentWeatherType = WeatherType.RainMedium;

			RandomOverCastEffect (false);
			// Rain On-Off
			RainMedium_Effect (true);

		} else if (CurrentlySelectedWeatherType == 6) {
			//________________________________________________________ Heavy Rain
			CurrentWeatherType = WeatherType.RainHeavy;

			RandomOverCastEffect (false);
			// Rain On-Off
			RainHeavy_Effect (true);

		} else if (CurrentlySelectedWeatherType == 8) {
			//________________________________________________________ Windy
			CurrentWeatherType = WeatherType.Windy;

			// Wind On-Off
			Windy_Effect (true);
		} else if (CurrentlySelectedWeatherType == 10) {
			//________________________________________________________ ThunderStorm
			CurrentWeatherType = WeatherType.ThunderStorm;

			RandomOverCastEffect (false);
			// ThunderStorm On-Off
			ThunderStorm_Effect (true);
		} else if (CurrentlySelectedWeatherType == 12) {
			//________________________________________________________ Windy + ThunderStorm
			CurrentWeatherType = WeatherType.WindyAndThunderstorm;

			RandomOverCastEffect (false);
			// Wind & ThunderStorm On-Off
			Windy_Effect (true);
			ThunderStorm_Effect (true);
		} else if (CurrentlySelectedWeatherType == 14) {
			//________________________________________________________ Heavy Rain + ThunderStorm
			CurrentWeatherType = WeatherType.RainHeavyAndThunderstorm;

			RandomOverCastEffect (false);
			ThunderStorm_Effect (true);
			RainHeavy_Effect (true);
		} else if (CurrentlySelectedWeatherType == 21) {
			//________________________________________________________ Medium Snow
			CurrentWeatherType = WeatherType.SnowMedium;

			RandomOverCastEffect (false);
			// Snow On-Off
			SnowMedium_Effect (true);
		} else if (CurrentlySelectedWeatherType == 22) {
			//________________________________________________________ Heavy Snow
			CurrentWeatherType = WeatherType.SnowHeavy;

			RandomOverCastEffect (false);
			// Heavy On-Off
			SnowHeavy_Effect (true);
		}
	}

	void StopPreviousWeatherType (int Value) {

		// Overcast codes only clear isOverCastRandom. The current ramp runs on, and when it ends
		// RandomOverCastEffect(false) takes the sky dark or keeps it dark.
		if (Value == 0 || Value == 1 ||
			Value == 3 || Value == 5 ||
			Value == 7 || Value == 9 ||
			Value == 11 || Value == 13 ||
			Value == 15
		) {
			//________________________________________________________ Overcast
			isOverCastRandom = false;
		} else if (Value == 2) {
			//________________________________________________________ Light Rain
			// Rain On-Off
			RainLight_Effect (false);
		} else if (Value == 4) {
			//________________________________________________________ Medium Rain
			// Rain On-Off
			RainMedium_Effect (false);
		} else if (Value == 6) {
			//________________________________________________________ Heavy Rain
			// Rain On-Off
			RainHeavy_Effect (false);
		} else if (Value == 8) {
			//________________________________________________________ Windy
			// Wind On-Off
			Windy_Effect (false);
		} else if (Value == 10) {
			//________________________________________________________ Thunderstorm
			// Thunderstorm On-Off
			ThunderStorm_Effect (false);
		} else if (Value == 12) {
			//________________________________________________________ Windy & Thunderstorm
			// Wind & Thunderstorm On-Off
			Windy_Effect (false);
			ThunderStorm_Effect (false);
		} else if (Value == 14) {
			//________________________________________________________ Heavy Rain + Thunderstorm
			// ThunderStorm On-Off
			ThunderStorm_Effect (false);
			RainHeavy_Effect (false);
		} else if (Value == 21) {
			//________________________________________________________ Medium Snow
			// Snow On-Off
			SnowMedium_Effect (false);
		} else if (Value == 22) {
			//________________________________________________________ Heavy Snow
			// Heavy Snow On-Off
			SnowHeavy_Effect (false);
		}
	}


	void RainLight_Effect (bool isRainLight) {
		
		// Rain On-Off
		if (isRainLight) {
			PS_RainLight.Play ();
			TV_RainLight.PlayForward ();
		} else {
			PS_RainLight.Stop ();
			TV_RainLight.PlayReverse ();
		}

	}
	/// <summary>
	/// Each direction first cancels the other's coroutine, so a stop during a start sequence
	/// prevents the later Play of medium rain.
	/// </summary>
	void RainMedium_Effect (bool isRainMedium) {
		// Rain On-Off
		if (isRainMedium) {
			StopCoroutine ("RainMedium_Effect_End");
			StartCoroutine ("RainMedium_Effect_Start");
		} else {
			StopCoroutine ("RainMedium_Effect_Start");
			StartCoroutine ("RainMedium_Effect_End");
		}

	}
	/// <summary>
	/// Light rain bridges the change: it starts at once, medium joins after 10 seconds, and light
	/// stops 2 seconds later.
	/// </summary>
	IEnumerator RainMedium_Effect_Start () {
		RainLight_Effect (true);
		yield return new WaitForSeconds (10);

		PS_RainMedium.Play ();
		TV_RainMedium.PlayForward ();
		yield return new WaitForSeconds (2);

		RainLight_Effect (false);
	}
	/// <summary>
	/// Reverse bridge: light rain starts, medium stops 5 seconds later, and light stops after
	/// another 5.
	/// </summary>
	IEnumerator RainMedium_Effect_End () {
		RainLight_Effect (true);
		yield return new WaitForSeconds (5);

		PS_RainMedium.Stop ();
		TV_RainMedium.PlayReverse ();

		yield return new WaitForSeconds (5);
		RainLight_Effect (false);
	}

	void RainHeavy_Effect (bool isRainHeavy) {
		// Rain On-Off
		if (isRainHeavy) {
			StopCoroutine ("RainHeavy_Effect_End");
			StartCoroutine ("RainHeavy_Effect_Start");
		} else {
			StopCoroutine ("RainHeavy_Effect_Start");
			StartCoroutine ("RainHeavy_Effect_End");
		}

	}
	/// <summary>
	/// Heavy rain builds on medium, which builds on light. After 10 seconds heavy starts and medium
	/// switches to its end sequence, which fades medium and then light over the next 10 seconds.
	/// </summary>
	IEnumerator RainHeavy_Effect_Start () {
		RainMedium_Effect (true);
		yield return new WaitForSeconds (10);

		PS_RainHeavy.Play ();
		TV_RainHeavy.PlayForward ();

		RainMedium_Effect (false);
	}
	/// <summary>
	/// Heavy rain stops after 3 seconds, then medium runs its own 10 second end sequence.
	/// </summary>
	IEnumerator RainHeavy_Effect_End () {
		RainMedium_Effect (true);
		yield return new WaitForSeconds (3);

		PS_RainHeavy.Stop ();
		TV_RainHeavy.PlayReverse ();

		RainMedium_Effect (false);
	}

	void ThunderStorm_Effect (bool isThunderStorm) {
		// ThunderStorm On-Off
		if (isThunderStorm) {
			ThunderEffect.GetComponent<ThunderEffect> ().StartThunderEffect ();
		} else {
			ThunderEffect.GetComponent<ThunderEffect> ().StopThunderEffect ();
		}
	}

	void Windy_Effect (bool isWindy) {
		// Wind On-Off
		if (isWindy) {
			PS_Wind.Play ();
			TV_Wind.PlayForward ();
		} else {
			PS_Wind.Stop ();
			TV_Wind.PlayReverse ();
		}
	}

	/// <summary>
	/// Snow levels are plain on/off pairs; heavy snow does not pass through medium snow the way
	/// rain layers do.
	/// </summary>
	void SnowMedium_Effect (bool isSnowMedium) {
		// Snow On-Off
		if (isSnowMedium) {
			PS_SnowMedium.Play ();
			TV_SnowMedium.PlayForward ();
		} else {
			PS_SnowMedium.Stop ();
			TV_SnowMedium.PlayReverse ();
		}
	}

	void SnowHeavy_Effect (bool isSnowHeavy) {
		// Heavy Snow On-Off
		if (isSnowHeavy) {
			PS_SnowHeavy.Play ();
			TV_SnowHeavy.PlayForward ();
		} else {
			PS_SnowHeavy.Stop ();
			TV_SnowHeavy.PlayReverse ();
		}
	}
}
