/*
 * Starts the particle system with zero emission and raises its maximum rate by 10 per second while
 * the measured frame rate is at least 90% of AutoQualityChooser's minimum acceptable rate.
 */
using UnityEngine;
using net.evtanex.FPSCounter;
using net.evtanex.Singleton;
using net.evtanex.AutoQualityChooser;

public class ParticleAmountIncreaser : MonoBehaviour {

	ParticleSystem particles;

	// Use this for initialization
	void Start () {
		particles = GetComponent<ParticleSystem>();
		SetEmissionRate(0f);
	}

	// Update is called once per frame
	void Update () {
		if( Singleton<FramerateCounter>.Instance.currentFrameRate >= 0.9 * Singleton<AutoQualityChooser>.Instance.settings.minAcceptableFramerate )
		{
			SetEmissionRate(GetEmissionRate() + Time.deltaTime*10f);
		}
	}

	void SetEmissionRate(float value)
	{
		// MinMaxCurve is a struct, so the edited copy must be assigned back to rate to take
		// effect.
		ParticleSystem.EmissionModule emissionModule = particles.emission;
		ParticleSystem.MinMaxCurve emissionRate = emissionModule.rate;
		emissionRate.constantMax = value;
		emissionModule.rate = emissionRate;


	}

	float GetEmissionRate()
	{
		return particles.emission.rate.constantMax;
	}
}
